/*
 * Provides two short credit tables that each show a two-line congratulation page. EndCreditData01
 * looks rows up the same way as EndCreditData00 but uses only its own table. EndCreditData02 shows
 * this congratulation as page 0, then continues with the staff credits it inherits from
 * EndCreditData00, shifted back by one page.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;


public class EndCreditData01 : EndCreditData
{
	/// <summary>
	/// Only page 0 has content. Any other page, or a row index of 2 or more, falls through to the
	/// `_page` 100 row.
	/// </summary>
	private DATA_ST[] _data = new DATA_ST[]
	{
		 new DATA_ST {	_page = 0,		_line = 2,		_Lenemy= 1,		_Renemy= 1,	_color = new Color (0.658f, 0.5f, 0.886f),	_text = "Congratulations!",				_timeOffset = 3.0f },
		 new DATA_ST {	_page = 0,		_line = -2,		_Lenemy= 1,		_Renemy= 1,	_color = new Color (1f, 1f, 1f),	_text = "Challenge your next Level",					_timeOffset = 0.0f },



 		 new DATA_ST {	_page = 100,		_line = -4,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "NO DATA",		_timeOffset = 0.0f },
  	};



	public override DATA_ST GetData(int z_page, int z_ch)
	{

		int datach= 0;
		foreach(DATA_ST st in _data)
		{
			if(z_page == st._page)
			{
				if(z_ch == datach)
				{
					return st;
				}
				++datach;
			}

			if(st._page == 100)
			{
				return st;	// no_data
			}


		}

		DATA_ST no_st = new DATA_ST();
		return no_st;
	}

}


/// <summary>
/// Prepends the congratulation page to the inherited staff table in `dn`.
/// </summary>
public class EndCreditData02 : EndCreditData00
{
	private DATA_ST[] _data = new DATA_ST[]
	{
		 new DATA_ST {	_page = 0,		_line = 2,		_Lenemy= 1,		_Renemy= 1,	_color = new Color (0.658f, 0.5f, 0.886f),	_text = "Congratulations!",				_timeOffset = 3.0f },
		 new DATA_ST {	_page = 0,		_line = -2,		_Lenemy= 1,		_Renemy= 1,	_color = new Color (1f, 1f, 1f),	_text = "Challenge your next Level",					_timeOffset = 0.0f },



 		 new DATA_ST {	_page = 100,		_line = -4,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "NO DATA",		_timeOffset = 0.0f },
  	};



	public override DATA_ST GetData(int z_page, int z_ch)
	{

// Page 0 is answered from this class's own `_data`. Every other page number, including negatives,
// is looked up in `dn`.
if(z_page == 0)
{
		int datach= 0;
		foreach(DATA_ST st in _data)
		{
			if(z_page == st._page)
			{
				if(z_ch == datach)
				{
					return st;
				}
				++datach;
			}

			if(st._page == 100)
			{
				return st;	// no_data
			}


		}
}
else
{
	// Shifts the page back by one, so GetData(1, 0) returns the inherited "STAFF CREDITS" row from
	// page 0 of `dn`. A request for page -1 becomes -2, matches nothing, and ends at the "NO DATA"
	// row.
	z_page--;

		int datach= 0;
		foreach(DATA_ST st in dn)
		{
			if(z_page == st._page)
			{
				if(z_ch == datach)
				{
					return st;
				}
				++datach;
			}

			if(st._page == 100)
			{
				return st;	// no_data
			}
		}
}

		DATA_ST no_st = new DATA_ST();
		return no_st;
	}

}
