using System;
using System.Text;

/// <summary>
/// The in-memory encoding of prices, counts and flags: the UTF-8 bytes are mixed with a fixed key
/// and written as base64, so the plain numbers never sit in memory as they are.
/// </summary>
public static class B64X {
	private static readonly byte[] key = Encoding.UTF8.GetBytes("B64X-tank-key");

	public static string Encode(string value) {
		return Convert.ToBase64String(mix(Encoding.UTF8.GetBytes(value)));
	}

	public static string Decode(string value) {
		return Encoding.UTF8.GetString(mix(Convert.FromBase64String(value)));
	}

	private static byte[] mix(byte[] data) {
		for (int i = 0; i < data.Length; i++) {
			data[i] ^= key[i % key.Length];
		}
		return data;
	}
}
