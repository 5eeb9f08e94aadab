#!/usr/bin/env bash
# Builds the DDF Creator, the Wizard library and the tests, and runs every test under Mono and Xvfb.
set -euo pipefail
cd "$(dirname "$0")/.."
dotnet build tests/DDFCreator.Tests -nologo -v quiet
cd tests/DDFCreator.Tests/bin/Debug/net48
MONO_IOMAP=all xvfb-run -a -s "-screen 0 1280x1024x24" mono xunit.console.exe DDFCreator.Tests.dll -parallel none "$@"
