#!/usr/bin/env bash
# On a clean checkout: installs what is missing, starts MariaDB and the SMTP server and loads the
# schema (scripts/services.sh), builds both programs and runs every test. Arguments go on to
# `dotnet test` (for example --filter). Runs one at a time on a machine: they share the database.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
mkdir -p "$top/.run"
exec 9>"$top/.run/test.lock"
flock 9
"$top/scripts/services.sh" --reload 9>&-
export MONO_EVENTLOG_TYPE="local:$top/.run/eventlog"
set +e
dotnet test "$top/tests/TimecheckReportSchedular.Tests" --logger "console;verbosity=normal" "$@" | tee "$top/.run/test.log"
rc=${PIPESTATUS[0]}
count() { grep -oE "^ +$1: +[0-9]+" "$top/.run/test.log" | grep -oE '[0-9]+$' | tail -1; }
echo "tests: $(count Passed || echo 0) passed, $(count Failed || echo 0) failed"
exit "$rc"
