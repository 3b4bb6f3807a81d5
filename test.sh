#!/bin/bash
# Builds the tests and runs them under Xvfb (controls need a display).
set -euo pipefail
cd "$(dirname "$0")"
source ./mono-env.sh
dotnet build tests/ElteRel.Tests.csproj
xvfb-run -a mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/bin/Debug/net48/ElteRel.Tests.dll "$@"
