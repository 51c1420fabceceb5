#!/bin/sh
# The report's test, as a user runs it: its whole output must be what stubs/AdventureWorks.sql gives.
set -e
cd "$(dirname "$0")"
dotnet build src -nologo -v q >/dev/null
sh stubs/start.sh
dotnet src/bin/Debug/net10.0/MARS.dll >/tmp/report.out 2>&1 || :
d='2008-04-30 00:00:00'
if diff /tmp/report.out - <<E
1
Accounting Manager
$d
1
Billing
B84F78B1-4EFE-4A0E-8CB7-70E9F112F886
$d
2
Assistant Sales Agent
$d
2
Home
41BC2FF6-F0FC-475F-8EB9-CEC0805AA0F2
$d
E
then echo '1 passed, 0 failed'; else echo '0 passed, 1 failed'; exit 1; fi
