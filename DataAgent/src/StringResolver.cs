using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Text;
using System.Threading;

internal static partial class StringResolver {
    private static StringCache cache;
    private static BinaryStreamReader reader;
    private static int state;
    private static ResolverFlags flags;
    private static short keyLength;
    private static int seed;
    private static byte[] publicKeyToken;
    private static byte[] key;
    private static int streamKey;

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    static StringResolver() {
        int seedA = -1259165769;
        int seedB = 1184683598 - seedA;
        cache = new StringCache((-626559388 ^ seedA) + seedB);
        int skip = 2;
        var trace = new StackTrace(skip, false);
        skip -= 2;
        StackFrame frame = trace.GetFrame(skip);
        int frameIndex = skip;
        if (frame == null) {
            trace = new StackTrace();
            frameIndex = 1;
            frame = trace.GetFrame(frameIndex);
        }
        int mix = ~-(-~~-~-~(1077695941 - seedA ^ seedB)) ^ -~-~~-(-~-~~(seedA + -906155778 - seedB));
        MethodBase method = frame != null ? frame.GetMethod() : null;
        if (frame != null) {
            mix ^= -~-~-~~-~(-937522911 ^ seedA ^ seedB);
        }
        Type callerType = method != null ? method.DeclaringType : null;
        if (callerType == typeof(RuntimeMethodHandle)) {
            flags = ResolverFlags.Reflection | flags;
            mix ^= seedA + -591951353 - seedB + skip;
        } else if (callerType == null) {
            if (IsFrameworkCaller(trace, frameIndex)) {
                mix ^= -~-~-~~-~(seedA ^ -626578627 ^ seedB) - skip;
                flags = ResolverFlags.Trusted | flags;
            } else {
                flags |= ResolverFlags.Untrusted;
                mix ^= -~-~-~~-~(seedA + -591989205 - seedB);
            }
        } else {
            flags |= ResolverFlags.Trusted;
            mix ^= ~-~-(-~~-~(591934533 - seedA ^ seedB)) - skip;
        }
        seed += mix;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    internal static string Lookup(int id) {
        string result;
        StringCache lockObject = cache;
        Monitor.Enter(lockObject);
        try {
            result = cache.Find(id);
            if (result == null) {
                result = Resolve(id, true);
            }
        }
        finally {
            Monitor.Exit(lockObject);
        }
        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static string Resolve(int id, bool cacheResult) {
        int seedA = 1698336752;
        int seedB = 1048642966 - seedA;
        string text = null;
        for (;;) {
            int mix;
            if (reader == null) {
                Assembly assembly = Assembly.GetExecutingAssembly();
                Assembly callingAssembly = Assembly.GetCallingAssembly();
                state |= (-1134196776 ^ seedA) - seedB;
                var resourceName = new StringBuilder();
                int chars = -1409402286 - seedA + seedB;
                resourceName.Append((char)chars).Append((char)(chars >> 16));
                chars = seedA + -1810774602 ^ seedB;
                resourceName.Append((char)(chars >> 16)).Append((char)chars);
                chars = -1409402283 - seedA + seedB;
                resourceName.Append((char)chars).Append((char)(chars >> 16));
                chars = -1669735842 ^ seedA ^ seedB;
                resourceName.Append((char)(chars >> 16)).Append((char)chars);
                chars = -1409598902 - seedA + seedB;
                resourceName.Append((char)(chars >> 16)).Append((char)chars);
                chars = -1670063533 ^ seedA ^ seedB;
                resourceName.Append((char)chars).Append((char)(chars >> 16));
                chars = 1585522071 - seedA - seedB;
                resourceName.Append((char)(chars >> 16)).Append((char)chars);
                Stream stream = assembly.GetManifestResourceStream(resourceName.ToString());

                int skip = 2;
                var trace = new StackTrace(skip, false);
                state ^= (seedA ^ 1132670032) + seedB | skip;
                skip -= 2;
                StackFrame frame = trace.GetFrame(skip);
                int frameIndex = skip;
                if (frame == null) {
                    trace = new StackTrace();
                    frameIndex = 1;
                    frame = trace.GetFrame(frameIndex);
                }
                MethodBase method = frame != null ? frame.GetMethod() : null;
                state ^= skip + (1946936630 + seedA ^ seedB);
                Type callerType = method != null ? method.DeclaringType : null;
                if (frame == null) {
                    state ^= (seedA ^ 1132883197) + seedB;
                }
                bool suspicious = callerType == typeof(RuntimeMethodHandle);
                state ^= 1048643126 - seedA - seedB;
                if (!suspicious) {
                    suspicious = callerType == null;
                    if (suspicious) {
                        if (IsFrameworkCaller(trace, frameIndex)) {
                            suspicious = false;
                        } else {
                            state ^= seedA ^ -1132485947 ^ seedB;
                        }
                    }
                }
                if (suspicious == (trace != null)) {
                    state ^= 32;
                }
                state ^= seedA + 1946943260 - seedB | skip + 1;

                reader = new BinaryStreamReader(stream);
                short headerKeyLength = (short)(reader.ReadInt16() ^ (short)~-~-(-~~-~((seedA ^ 1132702818) + seedB)));
                if (headerKeyLength == 0) {
                    keyLength = (short)(reader.ReadInt16() ^ (short)~-~-(-~~-~(seedA + 1946910498 - seedB)));
                } else {
                    key = reader.ReadBytes(headerKeyLength);
                }
                callingAssembly = assembly;
                AssemblyName assemblyName = GetAssemblyName(callingAssembly);
                publicKeyToken = GetPublicKeyToken(assemblyName);

                mix = seed;
                seed = 0;
                mix ^= 886716371 - seedA ^ seedB;
                long ticks = TickSource.gv();
                mix ^= (int)(uint)ticks;
                mix ^= -1383972824 + seedA - seedB;
                mix ^= -1867322072 ^ seedA ^ seedB;
                int salt = -1048642849 + seedA + seedB;
                int accumulator = mix;
                SequenceEnumerator<int> sequence = ((SequenceBase<int>)new SequenceSource(-1946936760 - seedA | seedB) { Seed = accumulator }).Enumerate();
                try {
                    while (((IEnumeratorCheck)sequence).Next()) {
                        int value = sequence.Next();
                        accumulator ^= value - salt;
                        salt -= 3 + accumulator >> 8;
                    }
                }
                finally {
                    if (sequence != null) {
                        sequence.Dispose();
                    }
                }
                int scaled = accumulator * (1946942051 + seedA - seedB) % ((seedA ^ 1297766327) + seedB);
                int combined = scaled + (1348336183 + seedA - seedB) ^ (-862713230 ^ seedA) + seedB;
                mix ^= ~-(-~~-~-~(1704340971 - seedA ^ seedB));
                mix = combined + mix;
                streamKey = mix;
                state = state & (1401095740 ^ seedA) + seedB ^ (1946935090 + seedA ^ seedB);
                if (((int)flags & -~~-~-~-~(-1946936777 - seedA + seedB)) == 0) {
                    state = seedA + 1946963500 ^ seedB;
                }
            } else {
                mix = streamKey;
            }

            if (state == -1946892796 - seedA + seedB) {
                var marker = new char[3];
                marker[0] = (char)(seedA ^ -1132660210 ^ seedB);
                marker[1] = '0';
                marker[2] = (char)(seedA + -1048642878 + seedB);
                text = new string(marker);
                return text;
            }

            int position = id ^ (-2065845151 - seedA ^ seedB) ^ mix;
            position ^= seedA + 738383248 + seedB;
            reader.GetStream().Position = (long)position;

            byte[] entryKey;
            if (key != null) {
                entryKey = key;
            } else {
                short entryKeyLength;
                if (keyLength == -1) {
                    entryKeyLength = (short)(reader.ReadInt16() ^ (1132685330 ^ seedA ^ seedB) ^ position);
                } else {
                    entryKeyLength = keyLength;
                }
                if (entryKeyLength == 0) {
                    entryKey = null;
                } else {
                    entryKey = reader.ReadBytes(entryKeyLength);
                    for (int i = 0; i != entryKey.Length; i++) {
                        entryKey[i] ^= (byte)(streamKey >> ((3 & i) << 3));
                    }
                }
            }

            int header = reader.ReadInt32() ^ position ^ -~-~~-(-~~(-930343418 - seedA + seedB)) ^ mix;
            if (header == (seedA + -1048642968 | seedB)) {
                byte[] redirect = reader.ReadBytes(4);
                id = 2132082195 ^ seedA ^ seedB ^ mix;
                id = (redirect[2] | redirect[3] << 16 | redirect[0] << 8 | redirect[1] << 24) ^ -id;
                text = cache.Find(id);
                if (text != null) {
                    return text;
                }
                continue;
            }

            bool isAscii = (header & 200546890 - seedA + seedB) != 0;
            bool isCompressed = (header & (seedA ^ -58918314 ^ seedB)) != 0;
            bool skipCache = (header & seedA + -1811159626 - seedB) != 0;
            header &= -1678501303 - seedA + seedB;

            byte[] data = reader.ReadBytes(header);
            byte keyByte = entryKey[1];
            int dataLength = data.Length;
            byte previous = (byte)(11 + dataLength ^ 7 + keyByte);
            uint generator = (entryKey[0] | (uint)entryKey[2] << 8) + ((uint)previous << 3);
            int index = 0;
            ushort bits = 0;
            while (index < dataLength) {
                if ((1 & index) == 0) {
                    generator = generator * (uint)(1947150771 + seedA - seedB) + (uint)(seedA ^ -1134926699 ^ seedB);
                    bits = (ushort)(generator >> 16);
                }
                byte low = (byte)bits;
                bits >>= 8;
                byte current = data[index];
                data[index] = (byte)(current ^ keyByte ^ 3 + previous ^ low);
                index++;
                previous = current;
            }

            if ((publicKeyToken != null) != !(state == -1047035152 + seedA + seedB)) {
                for (int i = 0; i < header; i++) {
                    byte tokenByte = publicKeyToken[i & 7];
                    tokenByte = (byte)(tokenByte << 3 | tokenByte >> 5);
                    data[i] = (byte)(data[i] ^ tokenByte);
                }
            }

            int check = state - 12;
            int size;
            byte[] bytes;
            if (!isCompressed) {
                size = header;
                bytes = data;
            } else {
                size = data[2] | data[0] << 16 | data[3] << 8 | data[1] << 24;
                bytes = new byte[size];
                Decompress(data, 4, bytes);
            }

            if (isAscii && check == (-1134267952 ^ seedA) - seedB) {
                var characters = new char[size];
                for (int i = 0; i < size; i++) {
                    characters[i] = (char)bytes[i];
                }
                text = new string(characters);
            } else {
                text = Encoding.Unicode.GetString(bytes, 0, bytes.Length);
            }

            check += (seedA + 1946936809 ^ seedB) + (3 & check) << 5;
            if (check != (1139322116 ^ seedA) + seedB) {
                int number = id + header ^ 1049579534 - seedA - seedB ^ check & (seedA ^ -1132658853 ^ seedB);
                var format = new StringBuilder();
                int formatChar = 1048643054 - seedA - seedB;
                format.Append((char)(byte)formatChar);
                text = number.ToString(format.ToString());
            }

            if (!skipCache & cacheResult) {
                text = string.Intern(text);
                cache.Insert(id, text);
                if (cache.GetCount() == seedA + -1048642860 + seedB) {
                    reader.CloseStream();
                    reader = null;
                    key = null;
                    publicKeyToken = null;
                }
            }
            return text;
        }
    }

    private static AssemblyName GetAssemblyName(Assembly assembly) {
        AssemblyName result;
        try {
            result = assembly.GetName();
        }
        catch {
            result = new AssemblyName(assembly.FullName);
        }
        return result;
    }

    private static byte[] GetPublicKeyToken(AssemblyName assemblyName) {
        var result = assemblyName.GetPublicKeyToken();
        if (result != null && result.Length == 0)
            result = null;

        return result;
    }

    [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
    private static bool IsFrameworkCaller(StackTrace stackTrace, int index) {
        var stackFrame = stackTrace.GetFrame(index + 1);
        Assembly assembly = stackFrame != null ? stackFrame.GetMethod()?.DeclaringType?.Assembly : null;
        if (assembly != null) {
            var assemblyName = GetAssemblyName(assembly);
            var token = GetPublicKeyToken(assemblyName);
            if (token != null && token.Length == 8 && token[0] == 183 && token[7] == 137) {
                return true;
            }
        }
        return false;
    }

    private static void Decompress(byte[] data, int index, byte[] result) {
        int num = 0;
        int num2 = 0;
        int num3 = 128;
        int length = result.Length;
        while (num < length) {
            if ((num3 = num3 << 1) == 256) {
                num3 = 1;
                num2 = data[index++];
            }
            if ((num2 & num3) != 0) {
                int count = (data[index] >> 2) + 3;
                int distance = (data[index] << 8 | data[index + 1]) & 1023;
                index += 2;
                int source = num - distance;
                if (source < 0) {
                    return;
                }
                while ((count = count - 1) >= 0 && num < length) {
                    result[num++] = result[source++];
                }
            } else {
                result[num++] = data[index++];
            }
        }
    }

    internal sealed class StringCache {
        private CacheEntry[] entries;

        private int count;

        public StringCache() {
            this.entries = new CacheEntry[16];
        }

        public StringCache(int capacity) {
            int num = 16;
            capacity <<= 1;
            while (num < capacity && num > 0) {
                num <<= 1;
            }
            if (num < 0) {
                num = 16;
            }
            this.entries = new CacheEntry[num];
        }

        public int GetCount() {
            return this.count;
        }

        private void Grow() {
            CacheEntry[] current = this.entries;
            int num = current.Length;
            int num2 = num * 2;
            if (num2 <= 0) {
                return;
            }
            CacheEntry[] array = new CacheEntry[num2];
            int num3 = 0;
            for (int i = 0; i < num; i++) {
                string text = current[i].value;
                if (text != null) {
                    int num4 = current[i].key;
                    int num5 = num4 & num2 - 1;
                    while (array[num5].value != null) {
                        num5++;
                        if (num5 >= num2) {
                            num5 = 0;
                        }
                    }
                    array[num5].value = text;
                    array[num5].key = num4;
                    num3++;
                }
            }
            this.entries = array;
            this.count = num3;
        }

        public string Find(int key) {
            CacheEntry[] array = this.entries;
            int num = array.Length;
            int num2 = key & num - 1;
            string result = null;
            while (true) {
                if (array[num2].key == key) {
                    result = array[num2].value;
                    break;
                }
                if (array[num2].value == null) {
                    break;
                }
                num2++;
                if (num2 >= num) {
                    num2 = 0;
                }
            }
            return result;
        }

        public void Insert(int key, string values) {
            CacheEntry[] array = this.entries;
            int num = array.Length;
            int num2 = num >> 1;
            for (int num3 = key & num - 1; ; ) {
                int num4 = array[num3].key;
                bool flag = array[num3].value == null;
                if (num4 == key || flag) {
                    array[num3].value = values;
                    if (flag) {
                        array[num3].key = key;
                        this.count++;
                        if (this.count > num2) {
                            this.Grow();
                        }
                        return;
                    }
                    return;
                } else {
                    num3++;
                    if (num3 >= num) {
                        num3 = 0;
                    }
                }
            }
        }

        internal struct CacheEntry {
            public int key;
            public string value;
        }
    }

    private sealed class BinaryStreamReader {
        private Stream stream;

        private byte[] buffer;

        public BinaryStreamReader(Stream stream) {
            this.stream = stream;
            this.buffer = new byte[4];
        }

        public Stream GetStream() {
            return this.stream;
        }

        public short ReadInt16() {
            this.FillBuffer(2);
            return (short)((int)this.buffer[0] | (int)this.buffer[1] << 8);
        }

        public int ReadInt32() {
            this.FillBuffer(4);
            return (int)this.buffer[0] | (int)this.buffer[1] << 8 | (int)this.buffer[2] << 16 | (int)this.buffer[3] << 24;
        }

        private void ThrowEndOfStream() {
            throw new EndOfStreamException();
        }

        private void FillBuffer(int count) {
            int num = 0;
            int num2 = 0;
            if (count == 1) {
                num2 = this.stream.ReadByte();
                if (num2 == -1) {
                    this.ThrowEndOfStream();
                }
                this.buffer[0] = (byte)num2;
                return;
            }
            do {
                num2 = this.stream.Read(this.buffer, num, count - num);
                if (num2 == 0) {
                    this.ThrowEndOfStream();
                }
                num += num2;
            }
            while (num < count);
        }

        public void CloseStream() {
            Stream stream = this.stream;
            this.stream = null;
            if (stream != null) {
                stream.Close();
            }
            this.buffer = null;
        }

        public byte[] ReadBytes(int byteCount) {
            if (byteCount < 0) {
                throw new ArgumentOutOfRangeException();
            }
            byte[] array = new byte[byteCount];
            int num = 0;
            do {
                int num2 = this.stream.Read(array, num, byteCount);
                if (num2 == 0) {
                    break;
                }
                num += num2;
                byteCount -= num2;
            }
            while (byteCount > 0);
            if (num != array.Length) {
                byte[] array2 = new byte[num];
                Buffer.BlockCopy(array, 0, array2, 0, num);
                array = array2;
            }
            return array;
        }
    }
}
