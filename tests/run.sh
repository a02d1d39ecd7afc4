#!/usr/bin/env bash
# Builds the tool and runs it as a user does on tests/deck.pptx (two slides).
cd "$(dirname "$0")/.." && dotnet build src -v q || exit 1
w=$(mktemp -d "/tmp/extract tests.XXXX")
pass=0 fail=0
tool() { dotnet run --project src --no-build -- "$@"; }
t() { if [ "$1" = 0 ]; then pass=$((pass+1)); else fail=$((fail+1)); echo "FAIL: $2"; fi; }
# a failed export still gives exit 0 and a report with its message and no slides
failed() { [ "$1" = 0 ] && grep -q '"Success":false,"ErrorMessage":"[^"]' "$2" && grep -q '"Slides":null' "$2"; }
size() { head -c 24 "$1" | tail -c 8 | od -An -tx1 | tr -d ' \n'; }

tool tests/deck.pptx "$w/out" "$w/tmp" png 1280 720 "$w/r.json" && grep -q '"Success":true' "$w/r.json" &&
    [ "$(grep -o SlideNumber "$w/r.json" | wc -l)" = 2 ] && grep -q "\"SlideNumber\":2,\"ImagePath\":\"$w/out/deck-2.png\"" "$w/r.json" &&
    [ "$(size "$w/out/deck-1.png")" = 00000500000002d0 ] && [ "$(size "$w/out/deck-2.png")" = 00000500000002d0 ]
t $? "export writes two images of the asked size and lists them"
tool "$w/none.pptx" "$w/out" "$w/tmp" png 1280 720 "$w/m.json"
failed $? "$w/m.json"; t $? "missing presentation is reported"
tool tests/deck.pptx "$w/out" "$w/tmp" png wide 600 "$w/b.json"
failed $? "$w/b.json"; t $? "bad image size is reported"
tool a b; [ $? = 1 ]; t $? "wrong argument count exits 1"
tool "$w/none.pptx" "$w/out" "$w/tmp" png 1280 720 "$w/no/r.json"; [ $? = 2 ]; t $? "unwritable report exits 2"

rm -rf "$w"
echo "$pass passed, $fail failed"
[ "$fail" = 0 ]
