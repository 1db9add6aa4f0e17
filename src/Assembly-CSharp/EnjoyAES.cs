/*
 * Encrypts and decrypts byte arrays with DES in the provider's default mode and padding, using
 * fixed 8-character UTF-8 key and IV strings. Each call builds a fresh provider and writes the
 * input through a CryptoStream into a MemoryStream.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.IO;

public class EnjoyAES { 
	
	//解密方法
	public static byte[] Decryptor(byte[] buffer) { 
		string cKey = "aki5sqq1"; 
		string ccIV = "9x8ks2sa"; 
		
		try{ 
			MemoryStream _mStream = new MemoryStream(); 
			DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 
			
			CryptoStream cStream = new CryptoStream(_mStream, des.CreateDecryptor(Encoding.UTF8.GetBytes(cKey), Encoding.UTF8.GetBytes(ccIV)), CryptoStreamMode.Write);
			cStream.Write(buffer, 0, buffer.Length);
			// FlushFinalBlock processes the last block and its padding; without it the output
			// would be short.
			cStream.FlushFinalBlock();
			return _mStream.ToArray();
		} 
		catch (Exception e) { 
			UnityEngine.Debug.LogWarning(e);
		} 
		// Any failure, such as bad padding from wrong input, is logged and turned into a null
		// result, so callers must check for null.
		return null; 
		
	} 
	
	//加密方法 
	public static byte[] Encryptor(byte[] buffer) { 
		
		string cKey = "aki5sqq1"; 
		string ccIV = "9x8ks2sa"; 
		try{ 
			MemoryStream _mStream = new MemoryStream(); 
			DESCryptoServiceProvider des = new DESCryptoServiceProvider(); 
			
			CryptoStream cStream = new CryptoStream(_mStream, des.CreateEncryptor(Encoding.UTF8.GetBytes(cKey), Encoding.UTF8.GetBytes(ccIV)), CryptoStreamMode.Write);
			cStream.Write(buffer, 0, buffer.Length);
			cStream.FlushFinalBlock();
			return _mStream.ToArray();
		} 
		catch (Exception e) { 
			UnityEngine.Debug.LogException(e);
		} 
		return null; 
	} 
} 
