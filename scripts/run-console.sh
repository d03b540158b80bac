#!/usr/bin/env bash
# Runs the console program's one pass (Daily, Weekly, Monthly) in its build folder, with MariaDB
# and the SMTP server running and the schema loaded.
set -euo pipefail
top=$(cd "$(dirname "$0")/.." && pwd)
"$top/scripts/services.sh"
dotnet build "$top/src/TimecheckReportSchedularService/TimecheckReportSchedularService.csproj" -v q -nologo
cd "$top/src/TimecheckReportSchedularService/bin/Debug/net48"
mono TimecheckReportSchedularService.exe
