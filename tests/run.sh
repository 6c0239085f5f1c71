#!/usr/bin/env bash
# Starts PreciseTime through ./start on a free loopback port and checks each job over HTTP.
cd "$(dirname "$0")/.."
export PORT=$(python3 -c 'import socket; s = socket.socket(); s.bind(("127.0.0.1", 0)); print(s.getsockname()[1])')
url=http://127.0.0.1:$PORT log=$(mktemp)
./start > "$log" 2>&1 & app=$!
for i in $(seq 150); do curl -sf "$url/" > /dev/null && break; sleep 2; done
pass=0 fail=0
check() { # name, text, what it must hold
  if [[ $2 == *"$3"* ]]; then pass=$((pass + 1)); else fail=$((fail + 1)); echo "FAIL $1: ${2:0:300}"; fi
}
check "/" "$(curl -s "$url/")" "<h2>PreciseTime</h2>"
check Index "$(curl -s "$url/Home/Index")" "<h2>PreciseTime</h2>"
check About "$(curl -s "$url/Home/About")" "Your application description page."
check Contact "$(curl -s "$url/Home/Contact")" "Your contact page."
kill $app; wait $app
[ $fail = 0 ] || tail -20 "$log"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
