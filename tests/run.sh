#!/usr/bin/env bash
# Builds and tests the solution: starts the PostgreSQL stand-in that the ERP.DAL.Core tests run on
# (pg-start.sh), then runs `dotnet test ERP.sln` with any further arguments.
set -euo pipefail
cd "$(dirname "$0")/.."
source tests/ERP.DAL.Core.Tests/pg-start.sh
dotnet test ERP.sln "$@"
