/*
 * Hashes a password with SHA-256 over its UTF-8 bytes and Base64-encodes the 32-byte digest. It
 * then URL-escapes the result so +, / and = survive in a query string.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public class scr_PasswordEnc : MonoBehaviour
{
	public static string GetEncPassword(string arg_OriginPassword)
	{
		// 기본 생성자 형태
		SHA256 sha256 = SHA256.Create();
		
		UTF8Encoding code = new UTF8Encoding();
					
		byte[] bytes = code.GetBytes(arg_OriginPassword);
		byte[] hashBytes = sha256.ComputeHash(bytes);
 		
		string hashString = Convert.ToBase64String(hashBytes);

		return WWW.EscapeURL(hashString);
	}
}
