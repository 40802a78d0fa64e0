/*
 * Packs a unit quaternion into a bit string for sending. Each of x, y and z is mapped from -1..1
 * to an unsigned integer of the configured bit width and written least significant bit first,
 * followed by one bit for the sign of w. Unpack reads the fields in the same order with the same
 * precisions and rebuilds w from the unit-length rule, so both sides must use equal precisions.
 */
using UnityEngine;
using System.Collections;

public class QuaternionQuantizer {
	public int XPrecision = 16;
	public int YPrecision = 16;
	public int ZPrecision = 16;

	
	public QuaternionQuantizer(int xPrecision, int yPrecision, int zPrecision)
	{
		XPrecision = xPrecision;
		YPrecision = yPrecision;
		ZPrecision = zPrecision;
	}
	
	public byte[] Pack(Quaternion rot) {
		int bitPos = 0;
		// Add one so that we can store the quaternion's sign on the msb
		int sizeInBits = XPrecision + YPrecision + ZPrecision + 1;
		BitArray quatBits = new BitArray(sizeInBits);
		
		WriteFloat(quatBits, rot.x, XPrecision, ref bitPos);
		WriteFloat(quatBits, rot.y, YPrecision, ref bitPos);
		WriteFloat(quatBits, rot.z, ZPrecision, ref bitPos);
		WriteBits(quatBits, rot.w >= 0 ? 1 : 0, 1, ref bitPos); // Store just the sign
		
		// Rounds up to whole bytes: at 16 bits per axis that is 49 bits, so 7 bytes.
		byte[] data = new byte[(sizeInBits + 7) / 8];
		quatBits.CopyTo(data, 0);
		
		return data;
	}
	
	public Quaternion Unpack(byte[] bytes, int offset = 0) {
		// The offset counts bits, not bytes.
		int bitPos = offset;
		BitArray quatBits = new BitArray(bytes);
		Quaternion rot = new Quaternion();
		
		rot.x = ReadFloat(quatBits, XPrecision, ref bitPos);
		rot.y = ReadFloat(quatBits, YPrecision, ref bitPos);
		rot.z = ReadFloat(quatBits, ZPrecision, ref bitPos);
		rot.w = Mathf.Sqrt(Mathf.Max(0f, 1f-(rot.x*rot.x) - (rot.y*rot.y) - (rot.z*rot.z)))*(ReadBits(quatBits, 1, ref bitPos) == 1 ? 1 : -1);
		
		return rot;
	}
	
	void WriteFloat(BitArray dst, float val, int nBits, ref int curPos) {
		int numQuantisations = 1 << nBits;
		// Example with 16 bits: 0 maps to 32768, and 1 maps to 65536, which is clamped to 65535
		// and reads back as about 0.99997.
		int min = Mathf.Clamp((int)((val * 0.5f + 0.5f) * numQuantisations), 0, numQuantisations -1);
		WriteBits(dst, min, nBits, ref curPos);
	}
	
	void WriteBits(BitArray dst, int val, int nBits, ref int curPos) {
		for (int i=0; i<nBits; i++) 
		{
			dst[i+curPos] = (val & (1 << i)) > 0;
		}
		curPos += nBits; // Advance writing position
	}
	
	int ReadBits(BitArray src, int nBits, ref int curPos) {
		int val = 0;
		for(int i=0;i<nBits;i++) {
			val |= src[i+curPos] ? (1 << i) : 0;
		}
		curPos += nBits; // Advance reading position
		return val;
	}
	
	float ReadFloat(BitArray src, int nBits, ref int curPos) {
		int val = ReadBits(src, nBits, ref curPos);
		int numQuantisations = 1 << nBits;
		return Mathf.Clamp(((((float)val) / (float)numQuantisations) - 0.5f)*2, -1, 1);
	}
}
