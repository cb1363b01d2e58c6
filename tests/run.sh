#!/bin/sh
# End to end: installs the built service in a new folder, runs it under mono-service, reads its log.
d=$(mktemp -d)
mkdir $d/service $d/config
cp service/RoboInternService.exe $d/service/
cd $d
MONO_IOMAP=all mono-service --no-daemon -l:$d/lock -d:$d service/RoboInternService.exe &
for i in $(seq 30); do grep -q "Scheduler started" config/log.txt 2>/dev/null && break; sleep 1; done
kill $(cat lock); wait
pass=0; fail=0
check() { if grep -q "$1" config/log.txt; then pass=$((pass+1)); else fail=$((fail+1)); echo "failed: $1"; fi; }
check "App configs read"
check "Task configs read"
check "Scheduler started"
check "Scheduler stopped"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
