/*
 * Holds the staff-credit table and looks up the text lines to show for a given credit page. Each
 * DATA_ST row carries a page number, a line value, two enemy values, a colour, text and a time
 * offset. Rows are grouped by `_page` in array order, and a final row with `_page` 100 marks the
 * end of the table. GetData walks the array from the start. It returns the requested row of a
 * page, or the end row once the scan reaches it.
 */
using UnityEngine;
using DG.Tweening;
using TMPro;


public class EndCreditData00 : EndCreditData
{
	/// <summary>
	/// Kept protected so that a subclass (EndCreditData02) can read these pages. Row order matters:
	/// GetData numbers a page's rows in the order they appear here. Any row placed after the
	/// `_page` 100 row can never be returned. Title rows use the purple colour and name rows use
	/// white.
	/// </summary>
	protected DATA_ST[] dn = new DATA_ST[]
	{
		 new DATA_ST {	_page = 0,		_line = 0,		_Lenemy= 1,		_Renemy= 1,	_color = new Color (1.000f, 1.000f, 1.000f),	_text = "STAFF CREDITS",	_timeOffset = 0.0f },


 		 new DATA_ST {	_page = 1,		_line = 1,		_Lenemy= 0,		_Renemy= 0,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Directior/Game Designer",			_timeOffset = 0.0f },
		 new DATA_ST {	_page = 1,		_line = -1,		_Lenemy= 2,		_Renemy= 2,	_color = new Color (1f, 1f, 1f),		_text = "Kenta Ando",					_timeOffset = 0.0f },


		 new DATA_ST {	_page = 2,		_line = 3,		_Lenemy= 4,		_Renemy= 4,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Character Designers",			_timeOffset = 0.0f },
		 new DATA_ST {	_page = 2,		_line = 0,		_Lenemy= 5,		_Renemy= 5,	_color = new Color (1f, 1f, 1f),		_text = "Ryo Fujimura",					_timeOffset = 0.0f },
 		 new DATA_ST {	_page = 2,		_line = -2,		_Lenemy= 5,		_Renemy= 5,	_color = new Color (1f, 1f, 1f),		_text = "Daichi Morioka",						_timeOffset = 0.0f },
		 
		 
		 new DATA_ST {	_page = 3,		_line = 2,		_Lenemy= 8,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "UI Designer",				_timeOffset = 0.0f },
		 new DATA_ST {	_page = 3,		_line = -2,		_Lenemy= -1,	_Renemy= 8,	_color = new Color (1f, 1f, 1f),		_text = "Ryo Fujimura",					_timeOffset = 0.0f },
 


		new DATA_ST {	_page = 4,		_line = 2,		_Lenemy= 6,		_Renemy= 6,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "BG Designer",		_timeOffset = 0.0f },
		new DATA_ST {	_page = 4,		_line = -2,		_Lenemy= 6,		_Renemy= 6,	_color = new Color (1f, 1f, 1f),		_text = "Daichi Morioka",			_timeOffset = 0.0f },
		 



		 new DATA_ST {	_page = 5,		_line = 2,		_Lenemy= 7,		_Renemy= 7,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Main Programmer",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 5,		_line = -2,		_Lenemy= 7,		_Renemy= 7,	_color = new Color (1f, 1f, 1f),		_text = "Masato Kurokawa",		_timeOffset = 0.0f },

		 
		 new DATA_ST {	_page = 6,		_line = 2,		_Lenemy= -1,		_Renemy= 3,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Effect Programmer",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 6,		_line = -2,		_Lenemy= 3,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Ryo Fujimura",		_timeOffset = 0.0f },

		 
		 new DATA_ST {	_page = 7,		_line = 2,		_Lenemy= 9,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Image Art",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 7,		_line = -2,		_Lenemy= -1,		_Renemy= 9,	_color = new Color (1f, 1f, 1f),		_text = "nekomochi",		_timeOffset = 0.0f },
		 

		 new DATA_ST {	_page = 8,		_line = 3,		_Lenemy= 16,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Sound",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 8,		_line = 0,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Shunsuke Odagiri",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 8,		_line = -2,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Riverbend Audio Inc. ",		_timeOffset = 0.0f },


		 
		 new DATA_ST {	_page = 9,		_line = 2,		_Lenemy= -1,	_Renemy= 15,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Sound Effect",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 9,		_line = -2,		_Lenemy= 15,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "HARADA KOJI",		_timeOffset = 0.0f },
		 

 
		 new DATA_ST {	_page = 10,		_line = 3,		_Lenemy= 10,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Sound Material",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 10,		_line = 0,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "MAOUDAMASHII",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 10,		_line = -2,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "SoundEffect-Lab",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 10,		_line = -4,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "DOVA-SYNDROME",		_timeOffset = 0.0f },
		 

		 new DATA_ST {	_page = 11,		_line = 5,		_Lenemy= 11,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Testers",		_timeOffset = 0.0f },
		
		
		 new DATA_ST {	_page = 11,		_line = 3,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Kenta Ando",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 11,		_line = 1,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Tomohiro Saeki",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 11,		_line = -1,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Yuki Hamasaki",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 11,		_line = -3,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Mio",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 11,		_line = -5,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Sorata",		_timeOffset = 0.0f },
		 
		 
		 new DATA_ST {	_page = 12,		_line = 2,		_Lenemy= 12,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "English Translation",		_timeOffset = 0.0f },


		 new DATA_ST {	_page = 12,		_line = -2,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Kazuki Nishiyama",		_timeOffset = 0.0f },
		 

 		 new DATA_ST {	_page = 13,		_line = 3,		_Lenemy= -1,		_Renemy= 14,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "SPECIAL THANKS",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 13,		_line = 0,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Brightfield Works Inc.",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 13,		_line = -3,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "mofuta",		_timeOffset = 0.0f },


		 new DATA_ST {	_page = 14,		_line = 3,		_Lenemy= 13,		_Renemy= -1,	_color = new Color (0.658f, 0.5f, 0.886f),		_text = "Producer",		_timeOffset = 0.0f },
		 new DATA_ST {	_page = 14,		_line = 0,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Noboru Ichikawa",		_timeOffset = 0.0f },
 		 new DATA_ST {	_page = 14,		_line = -3,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "Jun Sakuraba",		_timeOffset = 0.0f },


 		 new DATA_ST {	_page = 100,		_line = -4,		_Lenemy= -1,		_Renemy= -1,	_color = new Color (1f, 1f, 1f),		_text = "NO DATA",		_timeOffset = 0.0f },
  	};

	/// <summary>
	/// Returns the row with index `z_ch` among the rows whose `_page` equals `z_page`, counted in
	/// array order. When the page has fewer rows than that, or does not exist, the scan hits the
	/// `_page` 100 row and returns it ("NO DATA"). Callers can stop asking for further rows of a
	/// page when they get that row back.
	/// </summary>
	public override DATA_ST GetData(int z_page, int z_ch)
	{
		// Counts how many rows of the requested page have been passed so far, so it equals the
		// requested row's index at the moment it matches.
		int datach= 0;
		foreach(DATA_ST st in dn)
		{
			if(z_page == st._page)
			{
				// For example, GetData(2, 1) skips the page-2 "Character Designers" row (count 0 →
				// 1) and returns the next page-2 row.
				if(z_ch == datach)
				{
					return st;
				}
				// Only rows of the requested page advance the counter; rows from other pages are
				// skipped without counting.
				++datach;
			}

			// This test comes after the page match. As a result, GetData(100, 0) returns the end
			// row through the match branch, and any other miss returns it here. For example,
			// GetData(1, 2) counts the two page-1 rows, finds no third one, and stops at this row.
			if(st._page == 100)
			{
				return st;	// no_data
			}



		}

		// Reached only if the table has no `_page` 100 row. The caller then gets a default DATA_ST
		// with null text and zeroed fields.
		DATA_ST no_st = new DATA_ST();
		return no_st;
	}

}
