// Stand-in for Unity's built-in components and textures (UnityEngine). Nothing renders: the camera
// maps screen points one pixel to a unit around itself, sounds and particles print that they play,
// and a texture holds blank pixels that EncodeToPNG writes as a real PNG file.
using System;
using System.IO;
using System.IO.Compression;
using System.Text;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public RenderTexture targetTexture;

		/// <summary>
		/// Any Camera found serves as main in this stub, unlike Unity, which returns the first
		/// enabled camera tagged MainCamera.
		/// </summary>
		public static Camera main
		{
			get { return Object.FindObjectOfType<Camera>(); }
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return transform.position + new Vector3(p.x - Screen.width / 2f, p.y - Screen.height / 2f, p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 d = p - transform.position;
			return new Vector3(d.x + Screen.width / 2f, d.y + Screen.height / 2f, d.z);
		}

		public Ray ScreenPointToRay(Vector3 p)
		{
			return new Ray(ScreenToWorldPoint(p), Vector3.forward);
		}

		/// <summary>
		/// Render draws nothing in this stub, unlike Unity, which renders the camera's view into
		/// its target.
		/// </summary>
		public void Render()
		{
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Only the editor's mouse path casts rays; nothing here has a physics scene.
		/// </summary>
		public static bool Raycast(Ray ray, float distance)
		{
			// Raycast always gives false in this stub, unlike Unity, which tests the ray against
			// the scene's colliders.
			return false;
		}
	}

	public class Collider : Component
	{
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public bool isTrigger;
		public Vector3 size = Vector3.one;
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class AudioSource : Behaviour
	{
		public void Play()
		{
			Console.WriteLine("Audio: Play " + name);
		}
	}

	public class ParticleSystem : Component
	{
		public void Play()
		{
			Console.WriteLine("Particles: Play " + name + " at " + transform.position);
		}
	}

	public enum TextureFormat { RGB24 }

	public class RenderTexture : Object
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth)
		{
		}
	}

	public class Texture2D : Object
	{
		int _width, _height;
		byte[] _pixels;

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			_width = width;
			_height = height;
			_pixels = new byte[width * height * 3];
		}

		/// <summary>
		/// Nothing is rendered, so the pixels read stay blank.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
		}

		public byte[] EncodeToPNG()
		{
			MemoryStream rows = new MemoryStream();
			using (ZLibStream z = new ZLibStream(rows, CompressionLevel.Optimal, true))
			{
				for (int y = _height - 1; y >= 0; y--)
				{
					z.WriteByte(0);
					z.Write(_pixels, y * _width * 3, _width * 3);
				}
			}
			MemoryStream png = new MemoryStream();
			png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
			byte[] header = new byte[13];
			BigEndian(header, 0, (uint)_width);
			BigEndian(header, 4, (uint)_height);
			header[8] = 8;
			header[9] = 2;
			Chunk(png, "IHDR", header);
			Chunk(png, "IDAT", rows.ToArray());
			Chunk(png, "IEND", new byte[0]);
			return png.ToArray();
		}

		static void Chunk(MemoryStream png, string type, byte[] data)
		{
			byte[] typed = new byte[4 + data.Length + 4];
			Encoding.ASCII.GetBytes(type, 0, 4, typed, 0);
			Array.Copy(data, 0, typed, 4, data.Length);
			uint crc = 0xFFFFFFFF;
			for (int i = 0; i < 4 + data.Length; i++)
			{
				crc ^= typed[i];
				for (int k = 0; k < 8; k++)
				{
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
				}
			}
			BigEndian(typed, 4 + data.Length, ~crc);
			byte[] length = new byte[4];
			BigEndian(length, 0, (uint)data.Length);
			png.Write(length, 0, 4);
			png.Write(typed, 0, typed.Length);
		}

		static void BigEndian(byte[] buffer, int offset, uint value)
		{
			for (int i = 0; i < 4; i++)
			{
				buffer[offset + i] = (byte)(value >> (24 - 8 * i));
			}
		}
	}
}
