#!/usr/bin/env bash
# Installs what is missing (Debian's Mono, MariaDB server, aiosmtpd), starts MariaDB on
# 127.0.0.1:33306 with a private data folder and the SMTP server on 127.0.0.1:2525 (mail kept as a
# Maildir), then loads the schema under src/Database into the TimeCheck database where it is missing
# (with --reload: always, dropping what was there). Everything it keeps lies under .run/.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
run="$top/.run"
mkdir -p "$run"

need=()
command -v mono >/dev/null || need+=(mono-complete)
command -v mariadbd >/dev/null || [ -x /usr/sbin/mariadbd ] || need+=(mariadb-server)
/usr/bin/python3 -c 'import aiosmtpd' 2>/dev/null || need+=(python3-aiosmtpd)
if [ ${#need[@]} -gt 0 ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq "${need[@]}" >/dev/null
fi

sock="$run/mysql.sock"
if ! mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1; then
  if [ ! -d "$run/db/mysql" ]; then
    mkdir -p "$run/db"
    mariadb-install-db --user=root --datadir="$run/db" --auth-root-authentication-method=socket >/dev/null
  fi
  /usr/sbin/mariadbd --user=root --datadir="$run/db" --socket="$sock" --bind-address=127.0.0.1 \
    --port=33306 --pid-file="$run/mariadb.pid" --log-error="$run/mariadb.log" --skip-log-bin >/dev/null 2>&1 &
  for _ in $(seq 60); do
    mariadb-admin --socket="$sock" -uroot ping >/dev/null 2>&1 && break
    sleep 1
  done
fi

if ! (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null; then
  mkdir -p "$run/mail/cur" "$run/mail/new" "$run/mail/tmp"
  # Mono sends an ASCII mail body as 7bit without folding its lines (the reminder and late-entry
  # tables are one long line), so the server takes lines longer than aiosmtpd's default 1001, as
  # common mail servers do.
  nohup /usr/bin/python3 -c 'import sys; from aiosmtpd import main, smtp; smtp.SMTP.line_length_limit = 1 << 20; sys.argv[0] = "aiosmtpd"; main.main()' \
    -n -l 127.0.0.1:2525 -c aiosmtpd.handlers.Mailbox "$run/mail" >"$run/smtp.log" 2>&1 &
  for _ in $(seq 30); do
    (exec 3<>/dev/tcp/127.0.0.1/2525) 2>/dev/null && break
    sleep 1
  done
fi

if [ "${1:-}" != --reload ] && [ -n "$(mariadb --socket="$sock" -uroot -N -e "SHOW DATABASES LIKE 'TimeCheck'")" ]; then
  echo "MariaDB on 127.0.0.1:33306 (database TimeCheck kept), SMTP on 127.0.0.1:2525 (mail in $run/mail)"
  exit 0
fi
{
  echo "DROP DATABASE IF EXISTS TimeCheck; CREATE DATABASE TimeCheck;"
  for host in localhost %; do
    echo "CREATE USER IF NOT EXISTS 'timecheck'@'$host' IDENTIFIED BY 'timecheck';"
    echo "GRANT ALL ON TimeCheck.* TO 'timecheck'@'$host';"
  done
} | mariadb --socket="$sock" -uroot
for f in "$top"/src/Database/*.sql; do
  mariadb --socket="$sock" -uroot TimeCheck <"$f"
done
echo "MariaDB on 127.0.0.1:33306 (database TimeCheck), SMTP on 127.0.0.1:2525 (mail in $run/mail)"
