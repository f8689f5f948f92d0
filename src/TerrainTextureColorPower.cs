/*
 * Holds texture and color indices together with a color power; Compare sorts entries by descending
 * power.
 */
using UnityEngine;

namespace TELRATO
{
	public class TerrainTextureColorPower
	{
		public int 								iAlphaTextrue;
		public int 								iColor;
		public float							fColorPower;

		public TerrainTextureColorPower ()
		{

		}

		/// <summary>
		/// Example: powers 0.8 and 0.3 give -1, which puts 0.8 first; equal powers give 0.
		/// </summary>
		public static int Compare(TerrainTextureColorPower src, TerrainTextureColorPower dest)
		{
			int iResult = 0;
			if (src.fColorPower > dest.fColorPower)
				iResult = -1;
			else if (src.fColorPower < dest.fColorPower)
				iResult = 1;
			return iResult;
		}
	}
}
