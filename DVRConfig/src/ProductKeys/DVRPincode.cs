/*
 * Packs serial number, model and feature flags into a 20-character pincode and back. Encrypt
 * scrambles 9 data bytes with a random number of rotate-then-XOR rounds, appends that count as a
 * tenth byte and writes the 10 bytes as base-24 text; Decrypt reads the count back and undoes the
 * rounds in reverse. Valid only checks length and alphabet.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ProductKeys
{
	internal class DVRPincode
	{
		/// <summary>
		/// Digit alphabet: a character's index in this array is its digit value.
		/// </summary>
		private static char[] base24;

		private static byte[] key;

		private static int DATA_SIZE;

		private static int CIPHER_SIZE;

		private static int ROTATE_INDEX;

		public static int PINCODE_LEN;

		/// <summary>
		/// Each byte becomes exactly two base-24 digits because 255 is below 24 squared; e.g. 100 =
		/// 4*24 + 4 gives digits 4 and 4, and 5 gives 5 plus a pad digit of 0. After reversal the
		/// string starts with the last byte, each pair high digit first, so n bytes always give 2n
		/// characters.
		/// </summary>
		public static string ToBase24String(byte[] data)
		{
			List<char> list = new List<char>();
			uint value;
			int index = 0;
			checked
			{
				if (0 < data.Length)
				{
					do
					{
						value = data[index];
						do
						{
							uint quotient = value / 24u;
							uint remainder = (byte)(value - quotient * 24u);
							list.Add(DVRPincode.base24[(int)remainder]);
							value = quotient;
						}
						while (value > 0);
						// Every earlier byte added two digits, so an odd count means this byte
						// produced only one digit and needs a zero digit.
						if (list.Count % 2 > 0)
						{
							list.Add(DVRPincode.base24[0]);
						}
						index++;
					}
					while (index < data.Length);
				}
				list.Reverse();
				return new string(list.ToArray());
			}
		}

		/// <summary>
		/// Reverses ToBase24String: after reversing the text, each pair is (low digit, high digit)
		/// and becomes low + high*24. An odd-length string throws IndexOutOfRangeException on its
		/// last pair.
		/// </summary>
		public static byte[] FromBase24String(string s)
		{
			char[] array = s.ToCharArray();
			Array.Reverse((Array)array);
			byte[] result = new byte[array.Length / 2];
			int index = 0;
			double value;
			if (0 < array.Length)
			{
				do
				{
					value = Array.IndexOf(DVRPincode.base24, array[index]);
					value += (double)Array.IndexOf(DVRPincode.base24, array[index + 1]) * 24.0;
					result[index / 2] = unchecked((byte)((uint)value & 0xFFu));
					index += 2;
				}
				while (index < array.Length);
			}
			return result;
		}

		/// <summary>
		/// Treats the array as one integer with byte 0 least significant and rotates it left one
		/// bit; e.g. {0x80, 0x01} becomes {0x00, 0x03}, and the top bit of the last byte wraps into
		/// bit 0 of byte 0. Works in place.
		/// </summary>
		public static void RotateShiftLeft(byte[] value)
		{
			checked
			{
				if (value != null && value.Length != 0)
				{
					int index = default(int);
					int previous = default(int);
					bool carry = (byte)((((uint)value[value.GetUpperBound(0)] & 0x80u) == 128) ? 1 : 0) != 0;
					for (index = value.GetUpperBound(0); index > 0; index = previous)
					{
						value[index] = unchecked((byte)((uint)value[index] << 1));
						previous = index - 1;
						if (((uint)value[previous] & 0x80u) == 128)
						{
							value[index] = unchecked((byte)((uint)value[index] | 1u));
						}
					}
					value[0] = unchecked((byte)((uint)value[0] << 1));
					if (carry)
					{
						value[0] = unchecked((byte)((uint)value[0] | 1u));
					}
				}
			}
		}

		/// <summary>
		/// Exact inverse of RotateShiftLeft: shifts right one bit across the array, with bit 0 of
		/// byte 0 wrapping into the top bit of the last byte.
		/// </summary>
		public static void RotateShiftRight(byte[] value)
		{
			checked
			{
				if (value != null && value.Length != 0)
				{
					int index = default(int);
					int next = default(int);
					bool carry = (byte)((((uint)value[0] & 1u) == 1) ? 1 : 0) != 0;
					for (index = 0; index < value.GetUpperBound(0); index = next)
					{
						value[index] = unchecked((byte)((uint)value[index] >> 1));
						next = index + 1;
						if (((uint)value[next] & 1u) == 1)
						{
							value[index] = unchecked((byte)((uint)value[index] | 0x80u));
						}
					}
					value[value.GetUpperBound(0)] = unchecked((byte)((uint)value[value.GetUpperBound(0)] >> 1));
					if (carry)
					{
						value[value.GetUpperBound(0)] = unchecked((byte)((uint)value[value.GetUpperBound(0)] | 0x80u));
					}
				}
			}
		}

		/// <summary>
		/// Returns a new array, or null if either input is null or their lengths differ.
		/// </summary>
		public static byte[] Xor(byte[] a1, byte[] a2)
		{
			checked
			{
				if (a1 != null && a2 != null)
				{
					int length = a1.Length;
					if (length == a2.Length)
					{
						byte[] array = new byte[length];
						int index = 0;
						if (0 < length)
						{
							do
							{
								array[index] = unchecked((byte)((uint)a1[index] ^ (uint)a2[index]));
								index++;
							}
							while (index < a1.Length);
						}
						return array;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Layout: bytes 0-3 serial number, byte 4 model, bytes 5-8 features, in BitConverter's
		/// machine byte order; Decrypt unpacks the same positions.
		/// </summary>
		public static string Encrypt(uint SerialNumber, byte Model, uint Features)
		{
			byte[] array = new byte[DVRPincode.DATA_SIZE];
			checked
			{
				Array.Copy((Array)BitConverter.GetBytes(SerialNumber), (Array)array, 4);
				array[4] = Model;
				Array.Copy((Array)BitConverter.GetBytes(Features), 0, (Array)array, 5, 4);
				return DVRPincode.Encrypt(array);
			}
		}

		/// <summary>
		/// The round count is a random byte from 0 to 255 from a generator seeded by the current
		/// millisecond. The first rotation changes the caller's array in place, after which Xor
		/// works on fresh copies.
		/// </summary>
		public static string Encrypt(byte[] data)
		{
			DateTime now = DateTime.Now;
			Random random = new Random(now.Millisecond);
			byte[] array = new byte[1];
			array[0] = 0;
			random.NextBytes(array);
			checked
			{
				int count = 0;
				byte[] array2;
				if (0 < array[0])
				{
					do
					{
						DVRPincode.RotateShiftLeft(data);
						data = DVRPincode.Xor(data, DVRPincode.key);
						count++;
					}
					while (count < array[0]);
				}
				array2 = new byte[DVRPincode.CIPHER_SIZE];
				Array.Copy((Array)data, 0, (Array)array2, 0, DVRPincode.ROTATE_INDEX);
				// The count is stored after the 9 data bytes, giving a 10-byte block and a
				// 20-character pincode.
				array2[DVRPincode.ROTATE_INDEX] = array[0];
				return DVRPincode.ToBase24String(array2);
			}
		}

		public static void Decrypt(string cipher, ref uint SerialNumber, ref byte Model, ref uint Features)
		{
			byte[] array = DVRPincode.Decrypt(cipher);
			checked
			{
				Features = BitConverter.ToUInt32(array, 5);
				Model = array[4];
				SerialNumber = BitConverter.ToUInt32(array, 0);
			}
		}

		public static byte[] Decrypt(string cipher)
		{
			checked
			{
				byte[] array = DVRPincode.FromBase24String(cipher);
				byte rotations = array[DVRPincode.ROTATE_INDEX];
				byte[] array2 = new byte[DVRPincode.DATA_SIZE - 1 + 1];
				Array.Copy((Array)array, 0, (Array)array2, 0, DVRPincode.ROTATE_INDEX);
				// Each round reverses an Encrypt round by undoing the XOR first and then rotating
				// right.
				int count = rotations;
				if (0 < count)
				{
					uint remaining = unchecked((uint)count);
					do
					{
						array2 = DVRPincode.Xor(array2, DVRPincode.key);
						DVRPincode.RotateShiftRight(array2);
						remaining = unchecked(remaining - 1u);
					}
					while (remaining > 0);
				}
				return array2;
			}
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public static bool Valid(string cipher)
		{
			checked
			{
				// Strings longer than PINCODE_LEN are accepted; only the minimum length and the
				// alphabet of every character are checked.
				if (!string.IsNullOrEmpty(cipher) && cipher.Length >= DVRPincode.PINCODE_LEN)
				{
					char[] array = cipher.ToCharArray();
					int index = 0;
					if (0 < array.Length)
					{
						do
						{
							if (Array.IndexOf(DVRPincode.base24, array[index]) == -1)
							{
								return false;
							}
							index++;
						}
						while (index < array.Length);
					}
					return true;
				}
				return false;
			}
		}

		static DVRPincode()
		{
			DVRPincode.base24 = new char[24]
			{
				'2',
				'3',
				'4',
				'6',
				'7',
				'9',
				'A',
				'C',
				'D',
				'E',
				'F',
				'G',
				'H',
				'J',
				'K',
				'M',
				'P',
				'Q',
				'R',
				'T',
				'V',
				'W',
				'X',
				'Y'
			};
			DVRPincode.key = new byte[9]
			{
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00,
				0x00
			};
			// DATA_SIZE data bytes plus the round-count byte make CIPHER_SIZE; ROTATE_INDEX is
			// where that count sits, and two characters per byte give PINCODE_LEN.
			DVRPincode.DATA_SIZE = 9;
			DVRPincode.CIPHER_SIZE = 10;
			DVRPincode.ROTATE_INDEX = 9;
			DVRPincode.PINCODE_LEN = 20;
		}
	}
}
