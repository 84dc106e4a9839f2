/*
 * Shows one tile of a sprite-sheet grid by setting the Renderer material's `_MainTex` offset and
 * scale on every frame. The tile index is `frame` minus one plus a counter `cf`. Unless
 * `manual_frame` is set, `cf` grows by 10 per second and resets to 0 once it passes 4, so the
 * shown tile steps through five tiles from the base tile.
 */
using System;
public class AnimatedTextureUV_frame : UnityEngine.MonoBehaviour
{
	public bool manual_frame = default(bool);
	private float cf = default(float);
	public int uvAnimationTileX = ((int)24);
	public int uvAnimationTileY = ((int)1);
	public float frame = ((float) 1 );
	public AnimatedTextureUV_frame() : base() 
	{
	}
	private void Update ()
	{
		if (!this.manual_frame)
		{
			this.cf += UnityEngine.Time.deltaTime * 10f;
			if (this.cf > (int)4)
			{
				this.cf = (int)0;
			}
		}
		this.set_frame();
	}
	private void set_frame ()
	{
		unchecked
		{
			// The float `cf` is truncated to a whole step. For example, `frame` 1 and `cf` 2.7
			// give tile 0 + 2 = 2.
			int Index = (((int)(this.frame - 1))) + (((int)(this.cf)));
			// This wraps the index into the grid's tile count, which is 24 with the default 24×1
			// grid.
			Index %= this.uvAnimationTileX * this.uvAnimationTileY;
			var Size = new UnityEngine.Vector2((float)1 / this.uvAnimationTileX, (float)1 / this.uvAnimationTileY);
			var IndexX = Index % this.uvAnimationTileX;
			var IndexY = (int)((((int)((((float)((Index / this.uvAnimationTileX))))))));
			// The Y offset is counted down from the top of the texture. With a 24×1 grid, tile 2
			// gets offset (2/24, 1 − 0 − 1 = 0) and scale (1/24, 1).
			var Offset = new UnityEngine.Vector2((float)((IndexX * Size.x)), (float)((1 - IndexY * Size.y - Size.y)));
			this.GetComponent<UnityEngine.Renderer>().material.SetTextureOffset(@"_MainTex", Offset);
			this.GetComponent<UnityEngine.Renderer>().material.SetTextureScale(@"_MainTex", Size);
		}
	}
}
