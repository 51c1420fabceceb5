#!/bin/sh
# Sets up, again if need be, a local Kerberos realm standing in for the Windows domain of the SSPI
# login, and starts stubs/sqlserver.py in the SQL Server's place.
set -e
cd "$(dirname "$0")"
R=MARS.LOCAL U=$(id -un) K='krb5-kdc krb5-admin-server krb5-user'
dpkg -s $K >/dev/null 2>&1 || { apt-get update && DEBIAN_FRONTEND=noninteractive apt-get install -y $K; }
printf '[libdefaults]\ndefault_realm = %s\n[realms]\n%s = {\nkdc = 127.0.0.1\n}\n' $R $R >/etc/krb5.conf
if [ ! -e /var/lib/krb5kdc/principal ]; then
  kdb5_util create -s -r $R -P "$(head -c 24 /dev/urandom | base64)"
  kadmin.local -q "addprinc -randkey $U"
  kadmin.local -q "addprinc -randkey MSSQLSvc/localhost"
fi
pgrep krb5kdc >/dev/null || krb5kdc
kadmin.local -q "ktadd -k /tmp/user.keytab $U"
kinit -kt /tmp/user.keytab $U
pgrep -f sqlserver.py >/dev/null || nohup python3 sqlserver.py >/tmp/sqlserver.log 2>&1 &
until python3 -c 'import socket; socket.create_connection(("127.0.0.1", 1433))' 2>/dev/null; do sleep 1; done
