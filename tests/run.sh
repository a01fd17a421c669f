#!/usr/bin/env bash
# Installs what is missing, starts the stand-ins, builds the whole solution and runs every test.
set -euo pipefail
cd "$(dirname "$0")/.."
if [ -f stubs/start.sh ]; then bash stubs/start.sh; fi
dotnet build Circle.sln -nologo -v q
dotnet test tests/Core.Tests --no-build -nologo
