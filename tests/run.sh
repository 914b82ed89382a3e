#!/bin/sh
# 构建，然后在只有回环网卡的网络命名空间里，用 Xvfb、openbox 和 Mono 运行测试。
# Builds, then runs the tests under Mono, Xvfb and openbox inside a network namespace with loopback alone;
# sound goes to ALSA's null device (tests/asound.conf).
set -e
cd "$(dirname "$0")/.."
dotnet build tests/SiemensPLC_print.Tests
export ALSA_CONFIG_PATH="$PWD/tests/asound.conf"
cd tests/SiemensPLC_print.Tests/bin/Debug/net48
exec unshare -n sh -c 'ip link set lo up && MONO_IOMAP=all xvfb-run -a -s "-screen 0 1600x900x24" sh -c "openbox & sleep 1; mono xunit.console.exe SiemensPLC_print.Tests.dll -noshadow -parallel none"'
