/*
 * Lowers a row-major height array, indexed as z * sizeX + x, by several octaves of seeded Perlin
 * noise. shiftX and shiftZ move the sample point so that neighbouring blocks line up.
 */
using UnityEngine;

[System.Serializable]
public class ErosionBrushNoise
{
	public int seed = 12345;
	public float amount = 5;
	public float size = 0.3f;
	public float detail = 1;
	public float uplift = 0.4f;
		
	public void Generate(float[] heights, int sizeX, int sizeZ, int shiftX, int shiftZ)
	{
		// Seed
		UnityEngine.Random.seed = seed;

		// Calc offset
		float offsetX = UnityEngine.Random.Range(0, 10000);
		float offsetY = UnityEngine.Random.Range(0, 10000);
			
		// Start values
		float size = Mathf.Min(sizeX, sizeZ) * this.size + 0.01f;
		float amount = this.amount;
			
		// Calc noise
		for (int m = 0; m < 100; m++) 
		{
			for(int x = 0; x < sizeX; x++)
			{
				for(int z = sizeZ - 1; z >= 0; z--)
				{
					heights[z * sizeX + x] -= Mathf.PerlinNoise((x + shiftX) / size + offsetX, (z + shiftZ) / size + offsetY) * amount - amount * uplift;
				}
			}
				
			// Decrease size and amount
			size = size / 2 - 1;
			amount = (amount / 2 + detail) - 1;
				
			// With detail 1 the amount simply halves each pass. For a 512 by 512 area at size 0.3,
			// the scale runs 153.61, 75.8, 36.9, 17.45, 7.7 and 2.86, and then 0.43 ends the loop.
			if(size < 1 || amount < 0) break;
		}
	}
}
