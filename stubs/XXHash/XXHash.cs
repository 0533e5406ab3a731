// Library replacement: Extensions.Data XXHash, handing on to System.IO.Hashing.
using System.IO.Hashing;

namespace Extensions.Data
{
	public static class XXHash
	{
		public static uint XXH32(byte[] data, uint seed)
		{
			return XxHash32.HashToUInt32(data, (int)seed);
		}
	}
}
