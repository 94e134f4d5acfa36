/*
 * Derives a 64-bit key for this assembly and caches it in an enciphered field. ComputeIntegrityKey
 * first checks who is calling, using GetCallingAssembly and a stack walk in IsMethodStolen2, and
 * returns 0 unless both checks pass. On the first successful call it hashes the assembly's public
 * key token, its name, and the metadata tokens of its own nested types into a 64-bit value, then
 * stores that value through XteaBlockCipher. Later calls decipher the stored value instead of
 * recomputing it, under a lock on the cache object.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;

static class IntegrityChecker
{
	/// <summary>
	/// Holds the key only in enciphered form; its constructor stores an enciphered zero, which
	/// Decrypt turns back into 0 to mean "not computed yet".
	/// </summary>
	static XteaBlockCipher _Cache = new XteaBlockCipher();

	/// <summary>
	///  Native product activation ID.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	internal static long ComputeIntegrityKey()
	{
		// Returns 0 when called from another assembly, or when the stack frame above the immediate
		// caller fails the checks in IsMethodStolen2.
		if (Assembly.GetCallingAssembly() != typeof(IntegrityChecker).Assembly || !IsMethodStolen())
			return 0L;

		long id;
		// The lock makes the read, compute and store steps one unit, so two threads cannot both
		// compute and write the key at the same time.
		lock (_Cache)
		{
			id = _Cache.Decrypt();
			// A computed key that happens to be 0 cannot be told apart from the empty cache, so it
			// would be recomputed on every call.
			if (id == 0L)
			{
				Assembly thisAssembly = Assembly.GetExecutingAssembly();
				List<byte> hash = new List<byte>();
				AssemblyName asmName;
				try
				{
					asmName = thisAssembly.GetName();
				}
				catch
				{
					// If GetName throws, the name is rebuilt by parsing the assembly's full
					// display name.
					asmName = new AssemblyName(thisAssembly.FullName);
				}
				byte[] publicKeyToken = asmName.GetPublicKeyToken();
				// An empty token is treated the same as a missing one, so unsigned assemblies add
				// no bytes here.
				if (publicKeyToken != null && publicKeyToken.Length == 0)
					publicKeyToken = null;
				if (publicKeyToken != null)
					hash.AddRange(publicKeyToken);
				hash.AddRange(Encoding.Unicode.GetBytes(asmName.Name));
				int typeHash = GetTypeToken(typeof(IntegrityChecker));
				int t2 = SeedThreeDeriver.ComputeSeedThree();
				// Interleaves the bytes of the two ints; for typeHash 0x11223344 and t2 0xAABBCCDD
				// the bytes appended are 33 DD 44 AA 22 BB 11 CC.
				hash.Add((byte)(typeHash >> 8));
				hash.Add((byte)t2);
				hash.Add((byte)typeHash);
				hash.Add((byte)(t2 >> 24));
				hash.Add((byte)(typeHash >> 16));
				hash.Add((byte)(t2 >> 16));
				hash.Add((byte)(typeHash >> 24));
				hash.Add((byte)(t2 >> 8));

				int hashLen = hash.Count;
				ulong result = 0;
				// Mixes one byte per step with wrapping 64-bit adds, shifts and xors, and clears
				// each byte after it is used.
				for (int n = 0; n != hashLen; n++)
				{
					result += hash[n];
					result += result << 20;
					result ^= result >> 12;
					hash[n] = 0;
				}
				// Final shift-and-mix steps spread the last bytes' influence across all 64 bits
				// before the constant is applied.
				result += result << 6;
				result ^= result >> 22;
				result += result << 30;
				id = (long)result;
				id ^= -9072095658455973565L;
				_Cache.Encrypt(id);
			}
		}
		return id;
	}

	/// <summary>
	/// NoInlining on these methods keeps the call depth fixed, so the frame index used in
	/// IsMethodStolen2 keeps pointing at the intended caller.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsMethodStolen()
	{
		if (!IsMethodStolen2())
			return false;
		return true;
	}

	[MethodImpl(MethodImplOptions.NoInlining)]
	private static bool IsMethodStolen2()
	{
		//.Net 3.5 and higher calls RuntimeMethodInfo.Invoke through RuntimeMethodHandle
		StackTrace trace = new StackTrace();
		// Frame 0 is this method, 1 is IsMethodStolen, 2 is the guarded method, so frame 3 is
		// whoever called the guarded method.
		StackFrame frame3 = trace.GetFrame(3);
		MethodBase method = frame3==null?null:frame3.GetMethod();
		Type type = method==null?null:method.DeclaringType;
		// A reflection call through RuntimeMethodHandle, a frame with no method or type, or a
		// caller from another assembly all count as failure.
		if (type == typeof(RuntimeMethodHandle))
			return false;
		if (type == null)
			return false;
		if (type.Assembly != typeof(IntegrityChecker).Assembly)
			return false;
		return true;
	}

	private static int GetTypeToken(Type type)
	{
		return type.MetadataToken;
	}

	private static class SeedMixer
	{
		/// <summary>
		/// All three combiners wrap on overflow; for example CombineXor(0, 0) yields 439761207.
		/// </summary>
		internal static int CombineXor(int a, int b)
		{
			return unchecked(a ^ (b + 439761207));
		}

		internal static int CombineSub(int a, int b)
		{
			return unchecked((a + 312210161) ^ (b - 635214479));
		}

		internal static int CombineMix(int a, int b)
		{
			return unchecked(a ^ ((b - 1138935785) ^ (a - b)));
		}
	}

	private sealed class XteaBlockCipher
	{
		int _Low;
		int _High;

		internal XteaBlockCipher()
		{
			// Runs from the static field initializer, where the stack-frame check sees this
			// constructor at frame 3 and so lets the write through.
			Encrypt(0L);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal long Decrypt()
		{
			// Rejected callers get a fixed nonzero value rather than the stored one.
			if (Assembly.GetCallingAssembly() != typeof(XteaBlockCipher).Assembly)
				return 2918384L;
			if (!IntegrityChecker.IsMethodStolen())
				return 2918384L;

			int[] key = { 0x00000001, 0x00000002, 0x00000003, 0x00000004 };
			int low = _Low;
			int high = _High;
			int delta = -1640531527;
			// This start value is 32 times delta with 32-bit wraparound, the sum that Encrypt
			// reaches after its 32 rounds, so the rounds run backward and undo Encrypt exactly.
			int sum = -957401312;
			unchecked
			{
				for (int round = 0; round != 32; round++)
				{
					high -= ((low << 4 ^ low >> 5) + low) ^ (sum + key[sum >> 11 & 3]);
					sum -= delta;
					low -= ((high << 4 ^ high >> 5) + high) ^ (sum + key[sum & 3]);
				}
			}
			for (int n = 0; n != 4; n++)
				key[n] = 0;

			// Reassembles the halves as Encrypt split them, with high as the upper 32 bits and low
			// zero-extended as the lower 32 bits.
			ulong result = (ulong)high << 32;
			result |= (uint)low;
			return (long)result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal void Encrypt(long value)
		{
			if (Assembly.GetCallingAssembly() != typeof(XteaBlockCipher).Assembly)
				return;
			if (!IntegrityChecker.IsMethodStolen())
				return;

			int[] key = { 0x00000001, 0x00000002, 0x00000003, 0x00000004 };
			int delta = -1640531527;
			int low = (int)value;
			int high = (int)(value >> 32);
			int sum = 0;
			unchecked
			{
				for (int round = 0; round != 32; round++)
				{
					low += ((high << 4 ^ high >> 5) + high) ^ (sum + key[sum & 3]);
					sum += delta;
					high += ((low << 4 ^ low >> 5) + low) ^ (sum + key[sum >> 11 & 3]);
				}
			}
			for (int n = 0; n != 4; n++)
				key[n] = 0;

			_Low = low;
			_High = high;
		}
	}

	private sealed class SeedOneDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedOne()
		{
			// The seed derivers call one another in a fixed chain: Three, then Four, Six, Five and
			// One, which ends in Two, which uses only type tokens. The results depend on the
			// metadata tokens these nested types get in the built assembly.
			return SeedMixer.CombineXor(GetTypeToken(typeof(SeedFiveDeriver)),
				GetTypeToken(typeof(SeedTwoDeriver)) ^ SeedMixer.CombineSub(GetTypeToken(typeof(SeedOneDeriver)),
					SeedMixer.CombineMix(GetTypeToken(typeof(SeedFourDeriver)), SeedTwoDeriver.ComputeSeedTwo())));
		}
	}

	private sealed class SeedTwoDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedTwo()
		{
			return SeedMixer.CombineMix(GetTypeToken(typeof(SeedTwoDeriver)),
				SeedMixer.CombineXor(GetTypeToken(typeof(SeedThreeDeriver)),
					SeedMixer.CombineSub(GetTypeToken(typeof(SeedOneDeriver)),
						SeedMixer.CombineMix(GetTypeToken(typeof(SeedFiveDeriver)),
							SeedMixer.CombineXor(GetTypeToken(typeof(SeedSixDeriver)), GetTypeToken(typeof(SeedFourDeriver)))))));
		}
	}

	private sealed class SeedThreeDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedThree()
		{
			return SeedMixer.CombineMix(
				SeedMixer.CombineSub(GetTypeToken(typeof(SeedOneDeriver)),
					SeedMixer.CombineMix(GetTypeToken(typeof(SeedThreeDeriver)), GetTypeToken(typeof(SeedSixDeriver)))),
				SeedFourDeriver.ComputeSeedFour());
		}
	}

	private sealed class SeedFourDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedFour()
		{
			return SeedMixer.CombineXor(GetTypeToken(typeof(SeedFourDeriver)),
				SeedMixer.CombineMix(
					SeedMixer.CombineSub(GetTypeToken(typeof(SeedSixDeriver)), GetTypeToken(typeof(SeedThreeDeriver))),
					SeedMixer.CombineMix(GetTypeToken(typeof(SeedFiveDeriver)) ^ -1724602860, SeedSixDeriver.ComputeSeedSix())));
		}
	}

	private sealed class SeedFiveDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedFive()
		{
			return SeedMixer.CombineMix(
				SeedMixer.CombineXor(SeedOneDeriver.ComputeSeedOne() ^ 527758446, GetTypeToken(typeof(SeedTwoDeriver))),
				SeedMixer.CombineSub(GetTypeToken(typeof(SeedThreeDeriver)) ^ GetTypeToken(typeof(SeedFourDeriver)), 304262882));
		}
	}

	private sealed class SeedSixDeriver
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int ComputeSeedSix()
		{
			return SeedMixer.CombineSub(
				SeedMixer.CombineSub(SeedFiveDeriver.ComputeSeedFive(),
					SeedMixer.CombineXor(GetTypeToken(typeof(SeedSixDeriver)), SeedOneDeriver.ComputeSeedOne())),
				GetTypeToken(typeof(SeedFourDeriver)));
		}
	}
}
