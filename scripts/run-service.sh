#!/usr/bin/env bash
# Starts the scheduler service under mono-service, with MariaDB and the SMTP server running and the
# schema loaded. Its event log entries land as files under .run/eventlog; stop it with
# `kill $(cat .run/service.lock)`.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
"$top/scripts/services.sh"
dotnet build "$top/src/TimecheckReportSchedular/TimecheckReportSchedular.csproj" -v q -nologo
bin="$top/src/TimecheckReportSchedular/bin/Debug/net48"
MONO_EVENTLOG_TYPE="local:$top/.run/eventlog" mono-service -l:"$top/.run/service.lock" -d:"$bin" TimecheckReportSchedular.exe
# mono-service writes its lock file a moment after it returns.
for _ in $(seq 30); do
  [ -s "$top/.run/service.lock" ] && break
  sleep 1
done
echo "service started (pid $(cat "$top/.run/service.lock" 2>/dev/null)); event log: $top/.run/eventlog"
