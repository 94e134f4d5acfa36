using System;

/// <summary>
/// How StringResolver was first reached (it records the caller's kind); only what StringResolver needs to compile.
/// </summary>
[Flags]
internal enum ResolverFlags {
    None = 0,
    Trusted = 1,
    Untrusted = 2,
    Reflection = 4
}
