#!/bin/bash
# Builds and starts ElteRel on Mono.
set -euo pipefail
cd "$(dirname "$0")"
source ./mono-env.sh
dotnet build src/ElteRel.csproj
mono src/bin/Debug/net48/ElteRel.exe
