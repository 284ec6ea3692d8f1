#!/usr/bin/env bash
# Builds everything and runs all tests under Mono (see README.md).
set -euo pipefail
cd "$(dirname "$0")"
dotnet build sw-fa-prod-selector-online.slnx -nologo -v q
export MONO_IOMAP=all
runner=$(ls ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net472/xunit.console.exe)
xvfb-run -a mono "$runner" tests/bin/Debug/net48/Tests.dll -noshadow -parallel none "$@"
