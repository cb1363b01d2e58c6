#!/bin/sh
# End to end: installs the service in a new folder, runs its tasks under mono-service, reads what they made.
d=$(mktemp -d)
mkdir $d/service $d/config $d/ftp
cp service/RoboInternService.exe $d/service/
cd $d
/usr/bin/python3 -m pyftpdlib -i 127.0.0.1 -p 2121 -w -d ftp -u u -P p 2>/dev/null & ftp=$!
/usr/bin/python3 -m aiosmtpd -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox mail & smtp=$!
cat > config/odbc.xml <<X
<ArrayOfODBCConnection><ODBCConnection><name>db</name><connectionString>Driver=SQLite3;Database=db</connectionString></ODBCConnection></ArrayOfODBCConnection>
X
cat > config/ftp.xml <<X
<ArrayOfFTPConnection><FTPConnection><name>ftp</name><url>ftp://127.0.0.1:2121/</url><user>u</user><password>p</password></FTPConnection></ArrayOfFTPConnection>
X
cat > config/email.xml <<X
<ArrayOfEmailAccount><EmailAccount><name>mail</name><server>127.0.0.1</server><port>2525</port><address>robo@localhost</address></EmailAccount></ArrayOfEmailAccount>
X
cat > config/tasks.xml <<X
<ArrayOfTaskConfig>
<TaskConfig><name>report</name><runAtStartup>true</runAtStartup><odbcConnection>db</odbcConnection><sql>select 1 as a, 'x' as b</sql>
<file>report.csv</file><ftpConnection>ftp</ftpConnection><emailAccount>mail</emailAccount><emailTo>boss@localhost</emailTo></TaskConfig>
<TaskConfig><name>lost</name><runAtStartup>true</runAtStartup><ftpConnection>none</ftpConnection></TaskConfig>
<TaskConfig><name>inactive</name><active>false</active><runAtStartup>true</runAtStartup></TaskConfig>
<TaskConfig><name>tick</name><intervalMinutes>1</intervalMinutes></TaskConfig>
</ArrayOfTaskConfig>
X
sleep 1
MONO_IOMAP=all mono-service --no-daemon -l:$d/lock -d:$d service/RoboInternService.exe &
for i in $(seq 90); do grep -q "Task done: tick" config/log.txt 2>/dev/null && break; sleep 1; done
kill $(cat lock) $ftp $smtp; wait
pass=0; fail=0
check() { if eval "$1" >/dev/null; then pass=$((pass+1)); else fail=$((fail+1)); echo "failed: $1"; fi; }
for line in "App configs read" "Task configs read" "Scheduler started" "Scheduler stopped" "Task done: report" "Task failed: lost" "Task done: tick"
do check "grep '$line' config/log.txt"; done
check "! grep inactive config/log.txt"
check "grep -x a,b ftp/report.csv && grep -x 1,x ftp/report.csv"
check "[ \$(ls mail/new | wc -l) = 1 ] && grep '^Subject: report' mail/new/* && grep YSxiCjEseAo= mail/new/*"
echo "$pass passed, $fail failed"
[ $fail = 0 ]
