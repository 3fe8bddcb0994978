// Stand-in for the JPEG encoder plug-in, on StbImageWriteSharp.
using System.IO;
using StbImageWriteSharp;
using UnityEngine;

public class JPGEncoder
{
	readonly Texture2D texture;
	readonly int quality;
	byte[] bytes;

	public JPGEncoder(Texture2D texture, float quality)
	{
		this.texture = texture;
		this.quality = Mathf.Clamp((int)quality, 1, 100);
	}

	public bool isDone { get; private set; }

	public void doEncoding()
	{
		using (var ms = new MemoryStream())
		{
			new ImageWriter().WriteJpg(texture.Bytes(3), texture.width, texture.height, ColorComponents.RedGreenBlue, ms, quality);
			bytes = ms.ToArray();
		}
		isDone = true;
	}

	public byte[] GetBytes() { return bytes; }
}
