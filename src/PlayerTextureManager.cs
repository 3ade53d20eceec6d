/*
 * Changes the texture shown by an OverrideSprite component by choosing from texture arrays
 * assigned in the inspector. Types 0 to 5 pick one of six arrays and index it by the item number.
 * Types 10 to 18 pick one of nine arrays and always use that array's first entry, ignoring the
 * item. Any other type falls back to the first entry of the first array.
 */
using UnityEngine;

public class PlayerTextureManager : MonoBehaviour
{
	public OverrideSprite _over;

	public Texture[] _p01;

	public Texture[] _p02;

	public Texture[] _p03;

	public Texture[] _p04;

	public Texture[] _p05;

	public Texture[] _p06;

	public Texture[] _pC01;

	public Texture[] _pC02;

	public Texture[] _pC03;

	public Texture[] _pC04;

	public Texture[] _pC05;

	public Texture[] _pC06;

	public Texture[] _pC07;

	public Texture[] _pC08;

	public Texture[] _pC09;

	/// <summary>
	/// For types 0 to 5, z_item must lie within the chosen array. For example, type 2 with item 3
	/// reads _p03[3]. Every other type reads index 0 of its array.
	/// </summary>
	public void OverRideSprite(int z_type, int z_item)
	{
		if (z_type == 0)
		{
			_over.overrideTexture = _p01[z_item];
		}
		else if (z_type == 1)
		{
			_over.overrideTexture = _p02[z_item];
		}
		else if (z_type == 2)
		{
			_over.overrideTexture = _p03[z_item];
		}
		else if (z_type == 3)
		{
			_over.overrideTexture = _p04[z_item];
		}
		else if (z_type == 4)
		{
			_over.overrideTexture = _p05[z_item];
		}
		else if (z_type == 5)
		{
			_over.overrideTexture = _p06[z_item];
		}
		else if (z_type == 10)
		{
			_over.overrideTexture = _pC01[0];
		}
		else if (z_type == 11)
		{
			_over.overrideTexture = _pC02[0];
		}
		else if (z_type == 12)
		{
			_over.overrideTexture = _pC03[0];
		}
		else if (z_type == 13)
		{
			_over.overrideTexture = _pC04[0];
		}
		else if (z_type == 14)
		{
			_over.overrideTexture = _pC05[0];
		}
		else if (z_type == 15)
		{
			_over.overrideTexture = _pC06[0];
		}
		else if (z_type == 16)
		{
			_over.overrideTexture = _pC07[0];
		}
		else if (z_type == 17)
		{
			_over.overrideTexture = _pC08[0];
		}
		else if (z_type == 18)
		{
			_over.overrideTexture = _pC09[0];
		}
		else
		{
			_over.overrideTexture = _p01[0];
		}
	}
}
