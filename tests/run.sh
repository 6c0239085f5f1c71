#!/usr/bin/env bash
# Starts PreciseTime through ./start on a free loopback port, on a fresh database, and checks each job over HTTP.
cd "$(dirname "$0")/.."
export PORT=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
url=http://127.0.0.1:$PORT/ log=$(mktemp) pass=0 fail=0
rm -f PreciseTime/App_Data/PreciseTime.db
./start > $log 2>&1 & app=$!
for i in $(seq 150); do curl -sf $url > /dev/null && break; sleep 2; done
check() {
  if [[ $2 == *"$3"* ]]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: ${2:0:300}"; fi
}
check / "$(curl -s $url)" "<h2>PreciseTime</h2>"
check About "$(curl -s ${url}Home/About)" "Your application description page."
check Contact "$(curl -s ${url}Home/Contact)" "Your contact page."
get() { # GetScore's fields, then Python over its JSON d and rows r
  curl -s ${url}Home/GetScore -d "$1" | python3 -c "import json, sys; d = json.load(sys.stdin); r = d['Data']; print($2)"
}
post() { curl -s ${url}Home/PostScore -d value=$1 -d "time=$2"; }
if [ $(uname -m) != x86_64 ]; then
  echo "data checks skipped: SQLite.Interop.dll is served for x86_64 Linux only"
else
  check Seed "$(get "" 'd["Total"], {(x["Time"], 0 <= x["Value"] < 10) for x in r}')" "100 {('18/1/1995 11:43:44:45', True)}"
  check PostScore "$(post 42 "13/12/2026 10:20:30:7")$(post 17 "1/2/2020 1:2:3:4")" \
    '{"Value":"42","RawDate":"13/12/2026 10:20:30:7"}{"Value":"17","RawDate":"1/2/2020 1:2:3:4"}'
  check "PostScore empty value" "$(post "" "1/2/2020 1:2:3:4")" "Error 500"
  check "PostScore no milliseconds" "$(post 5 "1/2/2020 1:2:3")" "Error 500"
  check "GetScore all rows" "$(get "" 'd["Total"], len(r), sorted((x["Value"], x["Time"]) for x in r if x["Value"] > 9)')" \
    "102 102 [(17, '1/2/2020 1:2:3:4'), (42, '13/12/2026 10:20:30:7')]"
  page() { get "sort=Value-desc&pageSize=5&page=$1" 'len(r), sorted(r, key=lambda x: -x["Value"]) == r, r[0]["Value"] > 9'; }
  check "GetScore sorted pages" "$(page 1) $(page 2)" "5 True True 5 True False"
  (for i in $(seq 20); do post 1 "1/2/2020 1:2:3:4" & get "" 0 & done; wait) > /dev/null
  check "Concurrent requests" "$(get "" 'd["Total"]')" 122
fi
kill $app; wait $app
[ $fail = 0 ] || cat $log
echo "$pass passed, $fail failed"
[ $fail = 0 ]
