#!/usr/bin/env bash
# Installs what is missing, starts the stand-ins, builds the whole solution and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
if ! command -v mono >/dev/null; then apt-get update && apt-get install -y mono-complete; fi
bash stubs/start.sh
dotnet build Circle.sln -nologo -v q
dotnet test tests/Core.Tests --no-build -nologo
mono "${NUGET_PACKAGES:-$HOME/.nuget/packages}/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe" tests/ClientWPF.Tests/bin/Debug/net48/ClientWPF.Tests.dll
