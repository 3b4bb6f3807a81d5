# Sourced by test.sh and run.sh. Mono's libgdiplus will not turn a path region into a bitmap
# larger than 256 KB, and Region.IsVisible then aborts the process; in millimetres every room
# and every slanted wall is larger than that. This writes a copy of the library with that limit
# raised, and a Mono config that loads the copy, and exports MONO_CONFIG.
monodir="$(cd "$(dirname "${BASH_SOURCE[0]}")" && pwd)/obj/mono"
mkdir -p "$monodir"
python3 - "$monodir" <<'PY'
import os, sys
out = sys.argv[1]
lib = os.path.realpath("/usr/lib/libgdiplus.so.0")
data = open(lib, "rb").read()
# cmp $0x3ffff,%eax and cmp $0x3ffff,%rsi: the size checks, raised to 0x7fffffff
for old, new in ((b"\x3d\xff\xff\x03\x00", b"\x3d\xff\xff\xff\x7f"), (b"\x48\x81\xfe\xff\xff\x03\x00", b"\x48\x81\xfe\xff\xff\xff\x7f")):
    data = data.replace(old, new)
# A new file renamed over the old one: a running copy of the program keeps the file it mapped.
tmp = os.path.join(out, "libgdiplus.so.0.%d" % os.getpid())
open(tmp, "wb").write(data)
os.replace(tmp, os.path.join(out, "libgdiplus.so.0"))
config = open("/etc/mono/config").read().replace('target="libgdiplus.so.0"', 'target="%s/libgdiplus.so.0"' % out)
open(os.path.join(out, "config"), "w").write(config)
PY
export MONO_CONFIG="$monodir/config"
