/*
 * Runs the end credits: each page of entries from an EndCreditData set chosen by difficulty
 * becomes letter sprites, either brought in by carrier objects or placed directly, and enemies can
 * then spawn on the same lines. Update drives either testProc, a per-frame state machine over
 * _seq, or ScrollProc, which scrolls lines upward while _ScrollMode is non-zero and then hands
 * back to testProc at its logo stage. Letters, carriers and enemies sit in fixed slot arrays. Each
 * object gets its index through RegistID, and the Remove methods free a slot by that index. When
 * testProc finishes, Update reboots the game state and loads the title scene.
 */
using UnityEngine;

public class EndCreditDirector : MonoBehaviour {

	/// <summary>
	/// Horizontal distance between letter centers, also used to center each line.
	/// </summary>
	private float _textIndent = 0.8f;
	/// <summary>
	/// Capacity of each of the three slot arrays; an object registered when all slots are full is
	/// left untracked.
	/// </summary>
	private int _textListMax = 256;

	private GameObject[] _text;
	private GameObject[] _enemys;
	private GameObject[] _carrier;

	/// <summary>
	/// Scroll grid size: rows form a ring of lines, columns hold the letters of one line.
	/// </summary>
	private int _ScrollTextListMax = 32;
	private int _ScrollTextLineMax = 32;

	private GameObject[,] _ScrollText;

	private EndCreditObjects _objects;

	/// <summary>
	/// Current state of testProc; the MakeData methods use a local of the same name and never touch
	/// this field.
	/// </summary>
	private int _seq;
	private float _seqTimer;

	public SpriteRenderer _brandLogo;

	public FadeScreen _fade;

	public GameObject _GameOver;

	// Use this for initialization
	void Awake () {

		_text = new GameObject[_textListMax];
		_enemys = new GameObject[_textListMax];
		_carrier = new GameObject[_textListMax];

		_ScrollText = new GameObject[_ScrollTextLineMax, _ScrollTextListMax];

		_objects = GetComponent<EndCreditObjects>();

		// NORMAL or APM mode use EndCreditData00, EASY uses 01, any other level uses 02; page
		// content, enemies and page terminators all come from this object.
		if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL || GameDirector.isAPM_enabled()) {
			_data = new EndCreditData00 ();
		}
		else if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.EASY) {
			_data = new EndCreditData01 ();
		} else {
			_data = new EndCreditData02();
		}

		//ロゴ SpriteRendererを取ってきてアルファ０にする

		Color c = _brandLogo.color;
		c.a = 0f;
		_brandLogo.color = c;

	}

	// Use this for initialization
	void Start () {
	}

	private int _pageID;

	private int _titleGO;
	// Update is called once per frame
	void Update () {
		// Exactly one of the two procedures runs each frame, chosen by _ScrollMode.
		if (_ScrollMode == 0) {
			if (testProc ()) {
				// A finished procedure keeps returning true, so _titleGO limits the reboot and
				// title load to one time.
				if (_titleGO == 0) {
					_titleGO = 1;
					GameDirector.GameDirectorRebootState();
					SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneTitle();
				}
			}
		} else {
			if ( ScrollProc () ) {   
				if (_titleGO == 0) {
					_titleGO = 1;
					GameDirector.GameDirectorRebootState();
					SingletonMonoBehaviour<AssetBundleMN>.Instance.LoadSceneTitle();
				}
			}
		}
	}

	/// <summary>
	/// In normal mode the letter takes the first free _text slot and receives that index. In scroll
	/// mode it goes into the current row at the next column, and the column is the ID it receives.
	/// </summary>
	public void RegistTextObject( GameObject z_obj ){


		if (_ScrollMode == 0) {
			for (int i = 0; i < _textListMax; i++) {
				if (_text [i] == null) {
					z_obj.GetComponent<FrexFontControl> ().RegistID (this, i);
					_text [i] = z_obj;

					return;
				}
			}
		} else {

			z_obj.GetComponent<FrexFontControl> ().RegistID (this, _ScrollTextListCounter);
			_ScrollText [_ScrollTextLineCounter, _ScrollTextListCounter] = z_obj;
			_ScrollTextListCounter++;

		}

	}
	/// <summary>
	/// -1 is the ID of an unregistered object. The object's back-reference and ID are cleared
	/// before its slot is freed.
	/// </summary>
	public void RemoveTextObject( int z_id ){

		if (z_id == -1) {
			return;
		}
		if( _text[z_id] != null ){
			_text [z_id].GetComponent<FrexFontControl> ().RegistID (null , -1);
			_text [z_id] = null;
		}
	}

	/// <summary>
	/// Asks each tracked letter to destroy itself through ForceDestroyTriger; the slots themselves
	/// are not cleared here.
	/// </summary>
	void AllTextDestroy(){

		for (int i = 0; i < _textListMax; i++) {
			if (_text [i] != null) {
				_text [i].GetComponent<FrexFontControl> ().ForceDestroyTriger ();
			}
		}

	}

	/// <summary>
	/// Same first-free-slot scheme as _text, but the carrier receives only its index, not the
	/// director.
	/// </summary>
	public void RegistTextCarrierObject( GameObject z_obj ){

		for (int i = 0; i < _textListMax; i++) {
			if (_carrier [i] == null) {
				z_obj.GetComponent<BatTextCarrier> ().RegistID (i );
				_carrier [i] = z_obj;
				return;
			}
		}

	}
	public void RemoveCarrierObject( int z_id ){
		
		if (z_id == -1) {
			return;
		}
		if( _carrier[z_id] != null ){
			_carrier [z_id].GetComponent<BatTextCarrier> ().RegistID (-1);
			_carrier [z_id] = null;
		}
	}
	void AllCarrierDestroy(){

		for (int i = 0; i < _textListMax; i++) {
			if (_carrier [i] != null) {
				_carrier [i].GetComponent<BatTextCarrier> ().ForceDestroyTriger ();
			}
		}

	}
	/// <summary>
	/// Same first-free-slot scheme; the enemy gets the director and its index.
	/// </summary>
	public void RegistEnemyObject( GameObject z_obj ){

		for (int i = 0; i < _textListMax; i++) {
			if (_enemys [i] == null) {
				z_obj.GetComponent<EnemyActionEC00> ().RegistID (this, i );
				_enemys [i] = z_obj;
				return;
			}
		}

	}
	public void RemoveEnemyObject( int z_id ){

		if (z_id == -1) {
			return;
		}
		if( _enemys[z_id] != null ){
			_enemys [z_id].GetComponent<EnemyActionEC00> ().RegistID (null, -1);
			_enemys [z_id] = null;
		}
	}
	void AllEnemyDestroy(){
		for (int i = 0; i < _textListMax; i++) {
			if (_enemys [i] != null) {
				_enemys [i].GetComponent<EnemyActionEC00> ().ForceDestroyTriger ();
			}
		}
	}

	public EndCreditObjects GetObjects(){

		return _objects;

	}

	/// <summary>
	/// A character without a sprite spawns nothing. The carrier starts at a random x in [-20, 20]
	/// at y = 12 and receives target, sprite, timer and color through SetTarget.
	/// </summary>
	private void CarryCreate( char z_c , Vector2 z_target , float z_timer , Color z_col){


		Sprite s = GetComponent<FontSpriteManager> ().GetTextSprite (z_c);

		if (s == null) {
			return;
		}
		GameObject o = Instantiate (_objects._carrier) ;
		BatTextCarrier c = o.GetComponent<BatTextCarrier> ();

		c.registDirector( this );

		c.SetTarget ( new Vector2(Random.Range( -20f , 20f ) , 12f ) , z_target , s , z_timer , z_col );

		RegistTextCarrierObject (o);

	}

	/// <summary>
	/// Places a letter directly at the target with the color, sprite and scale 1.2, then registers
	/// it in _text or the current scroll row, depending on _ScrollMode.
	/// </summary>
	private void TextCreate( char z_c , Vector2 z_target , float z_timer , Color z_col){

		Sprite s = GetComponent<FontSpriteManager> ().GetTextSprite (z_c);

		if (s == null) {
			return;
		}
		GameObject o = Instantiate (GetObjects()._font );

		Vector3 p = o.transform.position;
		p.x = z_target.x;
		p.y = z_target.y;
		o.transform.position = p;
		o.GetComponent<SpriteRenderer> ().color = z_col;
		FrexFontControl c = o.GetComponent<FrexFontControl>();
		c.SetSpriteImage (s);
		c.SetScale (1.2f);

		RegistTextObject (o);

	}
		
	private EndCreditData _data;

	/// <summary>
	/// Returns true only in state 1000. Normal loop: 0 builds a page, 10 waits, 51 waits for
	/// letters to go, 52 clears and returns to 0. A page with no enemies leads to the logo states
	/// 90 to 93, then the game-over states 94 to 97, then 101 and 1000.
	/// </summary>
	bool testProc(){
		
		switch (_seq) {
		case 0:

			// BGM starts only on the first page.
			if (_pageID == 0) {
				SingletonMonoBehaviour<SoundManager>.Instance.PlayBgm( 7, true , 0f );
			}

			// In EASY without APM, page 1 switches to the scrolling credits; _seq stays 0 while
			// ScrollProc runs.
			if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.EASY && !GameDirector.isAPM_enabled () && _pageID == 1) {
				_ScrollMode = 1;
				break;

			}

			_waitTimePlus = 0f;

			if ( (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL) || GameDirector.isAPM_enabled ()) {   
				// endFlag is true when no entry on the page names an enemy; such a page ends in
				// the logo state 90 instead of 10.
				bool endFlag = !MakeDataText (); 
				_fade.FedeIn (0.1f);
				// The wait grows with letter count: 30 letters and a first-entry offset of 0.5
				// give 2 + 1.5 + 0.5 = 4 seconds.
				_waitTime = 2f + _textCount * 0.05f + _waitTimePlus; 
				_seqTimer = 0f;
				_seq = 51;
				_seq = 10;
				if (endFlag) {
					_seq = 100;
					_seq = 90;
				} else {
					SingletonMonoBehaviour<SoundManager>.Instance.PlaySe( "habakiy", 0 );
				}
			}else{

				bool endFlag = !MakeDataTextDirect (); 
				_fade.FedeIn (0.5f);
				// Only the first page's wait scales with its letter count; later pages wait a
				// fixed 2 s.
				if (_pageID == 0) {
					_waitTime = 2f + _textCount * 0.05f + _waitTimePlus; 
				} else {
					_waitTime = 2f;
				}
				_seqTimer = 0f;
				_seq = 51;
				_seq = 10;
				if (endFlag) {
					_seq = 100;
					_seq = 90;
				}
			}
			break;
		case 10:
			_seqTimer += Time.deltaTime;

			if ((GameDirector._DifficultyLevel == GameDirector.DIFF_ST.NORMAL) || GameDirector.isAPM_enabled ()) {   
				if (_seqTimer >= _waitTime) {
					_seqTimer = 0f;
					// Enemies spawn before _pageID advances, because MakeDataEnemy reads the
					// current page.
					MakeDataEnemy ();
					_pageID++;
					_seq = 51;
				} else if (InputEX.GetButtonDown ("Submit")) {
					_seqTimer = 0f;
					_pageID++;
					_fade.FedeOut (0.5f);
					_seq = 52;
				}
			} else {
				// Until the fade-in ends, neither the timer nor Submit can end the page, though
				// the timer keeps running.
				if(_fade.isFadeWork() == false ){
					if (_seqTimer >= _waitTime || InputEX.GetButtonDown ("Submit")) {
						_seqTimer = 0f;
						_pageID++;
						_fade.FedeOut (0.5f);
						_seq = 52;
					}
				}			
			}
			break;
		case 51:
			if ( InputEX.GetButtonDown ("Submit") ) {
				_fade.FedeOut (0.5f);
				_seq ++;
			} else if ( isAllTextDestroy () ) {
				_fade.FedeOut (0.5f);
				_seq ++;
			}

			break;
		case 52:
			// Leftovers are destroyed only after the fade-out, so the clearing happens off screen.
			if ( _fade.isFadeWork () == false ) {
				AllCarrierDestroy ();
				AllTextDestroy ();
				AllEnemyDestroy ();

				_seq = 0;
				// In EASY without APM, the credits end here after stopping the BGM instead of
				// building another page.
				if (GameDirector._DifficultyLevel == GameDirector.DIFF_ST.EASY && !GameDirector.isAPM_enabled ()) {
					_seqTimer = 0f;
					SingletonMonoBehaviour<SoundManager>.Instance.StopBgm (1.3f);
					_seq = 900;
				}

			}
			break;
		// One-second pause before the logo fades in; Submit shows it fully at once and jumps to
		// the hold.
		case 90:
			_seqTimer += Time.deltaTime;
			if( _seqTimer >= 1f){
				_seqTimer = 0f;
				_seq++;
			}
			if (InputEX.GetButtonDown ("Submit")) {
				Color c = _brandLogo.color;
				c.a = 1f;
				_brandLogo.color = c;
				_seqTimer = 0f;
				_seq = 92;
			}
			break;
		case 91:
			_seqTimer += Time.deltaTime;
			if (InputEX.GetButtonDown ("Submit")) {
				_seqTimer = 1.5f;
			}
			// Alpha follows the timer: at 0.75 s it is 0.5. Submit sets the timer to 1.5, so alpha
			// reaches 1 and the stage ends this frame.
			float percent = Mathf.Clamp( _seqTimer / 1.5f , 0f , 1f);
			Color col = _brandLogo.color;
			col.a = percent;
			_brandLogo.color = col;
			if( _seqTimer >= 1.5f){
				_seqTimer = 0f;
				_seq++;
			}
			break;
		// Holds the logo for 4 s; Submit hides it and skips its fade-out.
		case 92:
			_seqTimer += Time.deltaTime;
			if( _seqTimer >= 4f){
				_seqTimer = 0f;
				_seq = 93;
			}else if(InputEX.GetButtonDown ("Submit")){
				Color c = _brandLogo.color;
				c.a = 0f;
				_brandLogo.color = c;
				_seq = 94;
			}
			break;
		case 93:
			_seqTimer += Time.deltaTime;
			if (InputEX.GetButtonDown ("Submit")) {
				_seqTimer = 1.5f;
			}
			// Alpha is (1.5 - t) / 1.5, but the stage ends at t = 1, when alpha is about 0.33.
			// Submit sets t to 1.5, giving alpha 0 at once.
			percent = Mathf.Clamp( (1.5f - _seqTimer) / 1.5f , 0f , 1f);
			col = _brandLogo.color;
			col.a = percent;
			_brandLogo.color = col;
			if( _seqTimer >= 1f){
				_seqTimer = 0f;
				_seq++;
			}
			break;
		// Stops the BGM and fades the screen out before the game-over display.
		case 94:

			SingletonMonoBehaviour<SoundManager>.Instance.StopBgm (1.3f);
			_fade.FedeOut (1.5f);
			_seq = 101;
			_seq = 95;
			break;
		case 95:
			if (_fade.isFadeWork () == false) {
				// While the screen is dark, the logo is hidden and _GameOver is shown, then the
				// screen fades back in.
				Color c = _brandLogo.color;
				c.a = 0f;
				_brandLogo.color = c;
				_GameOver.SetActive (true);
				_fade.FedeIn (1.5f);
				_seq++;
			}
			break;
		case 96:
			if (_fade.isFadeWork () == false) {
				// Runs once, after the fade-in is done.
				GameDirector.APMCallGameOver ();
				_seqTimer = 0f;
				_seq ++;
			}
			break;
		case 97:
			_seqTimer += Time.deltaTime;
			if ( InputEX.GetButtonDown ("Submit") ) {
				// Submit puts the timer past the 2 s threshold, so the fade-out starts this frame.
				_seqTimer = 2.5f;
			}
			if(_seqTimer >= 2f){
				_fade.FedeOut (1.5f);
				_seq = 101;
			}
			break;
		case 100:

			// Waits for Submit or 3 s; both branches stop the BGM and fade out the same way.
			if (InputEX.GetButtonDown ("Submit")) {
				SingletonMonoBehaviour<SoundManager>.Instance.StopBgm (1.3f);
				_fade.FedeOut (1.5f);
				_seq ++;
			} else {
				_seqTimer += Time.deltaTime;
				if (_seqTimer >= 3f) {
					SingletonMonoBehaviour<SoundManager>.Instance.StopBgm (1.3f);
					_fade.FedeOut (1.5f);
					_seq ++;
				}
			}

			break;
		case 101:
			if ( _fade.isFadeWork () == false ) {
				// Only letters and enemies are cleared here, not carriers.
				AllTextDestroy ();
				AllEnemyDestroy ();
				_seq = 1000;
			}
			break;
		case 900:
			_seqTimer += Time.deltaTime;
			// Finishes 1.5 s after the StopBgm call made in state 52.
			if (_seqTimer >= 1.5f) {
				_seq = 1000;
			}
			break;
		case 1000:

			// Final state; returns true every frame from here on.
			return true;
		}
		return false;
	}
		
	/// <summary>
	/// Centers the line on x = 0 at height z_lineNum. For 10 letters, baseX = 0.8 × 10 × -0.5 = -4,
	/// so letters go to -4, -3.2, …, 3.2.
	/// </summary>
	private void PutText( string z_line , float z_lineNum , Color z_col ){

		float num  = z_line.Length;
		float baseX = _textIndent * num * -0.5f;
		float baseY = z_lineNum;

		for (int i = 0; i < num; i++) {

			char c = z_line [i];
			// Each carrier gets a random timer between 1.2 and 2.0.
			CarryCreate (c, new Vector2 (baseX + _textIndent * i, baseY), 1.2f + Random.Range( 0f , 0.8f ) , z_col);
		}

		// Counts every character, including ones skipped for lacking a sprite.
		_textCount += (int)num;

	}
	/// <summary>
	/// Same layout as PutText, but the letters are placed directly.
	/// </summary>
	private void PutTextDirect( string z_line , float z_lineNum , Color z_col ){

		float num  = z_line.Length;
		float baseX = _textIndent * num * -0.5f;
		float baseY = z_lineNum;

		for (int i = 0; i < num; i++) {
		
			char c = z_line [i];
			TextCreate (c, new Vector2 (baseX + _textIndent * i, baseY), 1.2f + Random.Range( 0f , 0.8f ) , z_col);
		}

		_textCount += (int)num;

	}
	/// <summary>
	/// z_type indexes _objects._enemys. Direction 1 spawns at x = -20 and -1 at x = 20, one unit
	/// below the text line.
	/// </summary>
	private void PutEnemy( int z_type, float z_direction , float z_lineNum ){


		GameObject o =  Instantiate (_objects._enemys[ z_type]);

		Vector3 p = o.transform.position ;
		p.x = -20f * z_direction;
		p.y = z_lineNum -1f;
		o.transform.position = p;
		o.GetComponent<EnemyActionEC00> ().directionUpDate( (int)z_direction);
		RegistEnemyObject (o);


	}

	/// <summary>
	/// Unity's bool conversion treats a destroyed object as false, so a destroyed but still stored
	/// letter counts as gone.
	/// </summary>
	private bool isAllTextDestroy(){

		foreach (GameObject o in _text) {
			if (o) {
				return false;
			}
		}


		return true;

	}

	/// <summary>
	/// Builds text and enemies for the current page, then advances _pageID; returns whether any
	/// entry named an enemy.
	/// </summary>
	private bool MakeData( ){

		bool endflag = MakeDataText ();

		MakeDataEnemy ();

		_pageID ++;

		return endflag;

	}

	int _textCount;
	float _waitTime;
	float _waitTimePlus;

	/// <summary>
	/// Reads entries of the current page by index until one with _page of 100 or more ends the
	/// page. Returns true if any entry has a left or right enemy index of 0 or more. _textCount
	/// restarts so the wait reflects this page only.
	/// </summary>
	private bool MakeDataText( ){

		_textCount = 0;
		int _seq = 0;
		bool flag = true;
		bool enemyFlag = false;

		while (flag) {
			
			EndCreditData.DATA_ST dat = _data.GetData ( _pageID , _seq );

			if (dat._page >= 100) {
				flag = false;
			} else {
				PutText (dat._text, dat._line, dat._color);
				if (dat._Lenemy >= 0 ) {
					enemyFlag = true;
				}
				if (dat._Renemy >= 0 ) {
					enemyFlag = true;
				}
				// Only the first entry's _timeOffset sets the extra wait.
				if (_seq == 0) {
					_waitTimePlus = dat._timeOffset;	
				}
				_seq++;
			}

		}
		return enemyFlag;
	}

	/// <summary>
	/// Same walk as MakeDataText, but letters are placed directly with TextCreate.
	/// </summary>
	private bool MakeDataTextDirect( ){

		_textCount = 0;
		int _seq = 0;
		bool flag = true;
		bool enemyFlag = false;

		while (flag) {

			EndCreditData.DATA_ST dat = _data.GetData ( _pageID , _seq );

			if (dat._page >= 100) {
				flag = false;
			} else {
				PutTextDirect (dat._text, dat._line, dat._color);
				if (dat._Lenemy >= 0 ) {
					enemyFlag = true;
				}
				if (dat._Renemy >= 0 ) {
					enemyFlag = true;
				}

				if (_seq == 0) {
					_waitTimePlus = dat._timeOffset;	
				}
				_seq++;
			}

		}
		return enemyFlag;
	}

	/// <summary>
	/// For each entry of the current page, spawns the left enemy moving with direction 1 and the
	/// right one with -1, on the entry's line.
	/// </summary>
	bool MakeDataEnemy(){

		int _seq = 0;
		bool flag = true;
		bool enemyFlag = false;

		while (flag) {

			EndCreditData.DATA_ST dat = _data.GetData ( _pageID , _seq );

			if (dat._page >= 100) {
				flag = false;
			} else {
				if (dat._Lenemy >= 0 ) {
					PutEnemy (dat._Lenemy, 1f,dat._line);
					enemyFlag = true;
				}
				if (dat._Renemy >= 0 ) {
					PutEnemy (dat._Renemy, -1f,dat._line);
					enemyFlag = true;
				}
				_seq++;
			}

		}
		return enemyFlag;

	}



	/// <summary>
	/// TextStatus
	/// </summary>

	public float GetUpperTextLine( ){
		// Highest y among registered letters that are not breaking; stays -100 when there are
		// none.
		float line = -100f;
		for (int i = 0; i < _textListMax; i++) {
			if ((_text [i] != null) && (!_text [i].GetComponent<FrexFontControl> ().isBreak () )) {
				Vector3 p = _text [i].transform.position;
				if (p.y > line) {
					line = p.y;
				}
			} 
		}
		return line;
	}
	public float GetDownerTextLine( ){
		// Lowest y among such letters; stays 100 when there are none.
		float line = 100f;
		for (int i = 0; i < _textListMax; i++) {
			if ((_text [i] != null) && (!_text [i].GetComponent<FrexFontControl> ().isBreak () )) {
				Vector3 p = _text [i].transform.position;
				if (p.y < line) {
					line = p.y;
				}
			} 
		}
		return line;
	}
	public float GetLeftTextLine( ){
		// Smallest x among such letters; stays 100 when there are none.
		float line = 100f;
		for (int i = 0; i < _textListMax; i++) {
			if ((_text [i] != null) && (!_text [i].GetComponent<FrexFontControl> ().isBreak () )) {
				Vector3 p = _text [i].transform.position;
				if (p.x < line) {
					line = p.x;
				}
			} 
		}
		return line;
	}
	public float GetRightTextLine( ){
		// Largest x among such letters; stays -100 when there are none.
		float line = -100f;
		for (int i = 0; i < _textListMax; i++) {
			if ((_text [i] != null) && (!_text [i].GetComponent<FrexFontControl> ().isBreak () )) {
				Vector3 p = _text [i].transform.position;
				if (p.x > line) {
					line = p.x;
				}
			} 
		}
		return line;
	}
	/// <summary>
	/// Non-zero while ScrollProc drives Update; set by testProc state 0, cleared by ScrollProc
	/// state 200.
	/// </summary>
	private int _ScrollMode;
	private float _ScrollCounter;
	private float _ScrollCounterWait;
	bool ScrollProc(){

		// Scroll speed is 8 units per second, or 16 while Submit is held; _ScrollCounter measures
		// the distance scrolled.
		float inc = Time.deltaTime * 8f;
		if ( InputEX.GetButton ("Submit")) {
			inc *= 2f;
		}
		_ScrollCounter += inc;
		switch (_ScrollSeq) {
		case 0:
			_fade.FedeIn (0.5f);
			_ScrollCounter = 0f;
			_ScrollCounterWait = 0f;
			// Starts at page 1, the page at which testProc handed over.
			_DataPage = 1;
			_DataChannel = 0;
			_ScrollSeq++;
			break;
		case 1:

			// A new line appears every 2 units of scroll, which is 0.25 s at normal speed.
			if (_ScrollCounter >= _ScrollCounterWait) {
				_ScrollCounterWait = _ScrollCounter + 2f;
				if (MakeScrollText (_DataPage, _DataChannel)) {
					_DataChannel ++;
				} else {
					
					_DataPage++;
					_DataChannel = 0;
					// At a page end the next line waits 4 more units, so pages are 6 units apart.
					_ScrollCounterWait += 4f;
					// A next page whose first entry has _page exactly 100 means there are no more
					// lines.
					if (_data.GetData (_DataPage, _DataChannel)._page == 100) {
						_ScrollSeq = 100;
					}

				}

			}

			break;
		case 100:
			// Waits until every row has scrolled off.
			if (isWorkScrollObj () == false) {
				_ScrollSeq = 200;
			}
			break;
		case 200:
			// Returns control to testProc at the logo pause, state 90.
			_ScrollMode = 0;
			_seqTimer = 0f;
			_seq = 90;
			break;
		}
		FontsScroll ( inc ) ;
		// Always false; the scroll ends by clearing _ScrollMode, not through the return value.
		return false;
	}
	/// <summary>
	/// A row counts as alive while its column 0 exists. All letters in a row share the same y, so
	/// they are destroyed on the same frame.
	/// </summary>
	bool isWorkScrollObj(){
		bool flag = false;
		for (int i = 0; i < _ScrollTextLineMax; i++) {
			if (_ScrollText[i,0] != null) {
				return true;
			}
		}
		return flag;
	}
	/// <summary>
	/// Moves every letter of each live row up by z_inc and destroys it once y reaches 11, 22 units
	/// above its start at -11.
	/// </summary>
	void FontsScroll( float z_inc ){

		for (int i = 0; i < _ScrollTextLineMax; i++) {
			if (_ScrollText[i,0] != null) {
				for (int j = 0; j < _ScrollTextListMax; j++) {
					if (_ScrollText [i,j] != null) {

						GameObject o = _ScrollText [i,j];
						Vector3 p = o.transform.position ;
						p.y += z_inc;
						o.transform.position = p;
						if (p.y >= 11f) {
							Object.Destroy (o);
							_ScrollText [i,j] = null;
						}
					}
				}
			} 
		}
	}
	private int _ScrollTextListCounter;
	private int _ScrollTextLineCounter;
	private int _ScrollSeq ;
	private int _DataPage;
	private int _DataChannel;
	bool MakeScrollText( int z_page , int z_ch){

		bool flag = true;


		EndCreditData.DATA_ST dat = _data.GetData ( z_page  , z_ch);

		if (dat._page == 100) {
			flag = false;
		} else {

			string str = dat._text;
			Color c;
			c = dat._color;
			PutScrollTextDirect (str , c );
		}

		return flag;

	}
	/// <summary>
	/// Starts a new row at y = -11, centered as in PutText, with columns filled from 0. A line may
	/// hold at most 32 drawable letters.
	/// </summary>
	private void PutScrollTextDirect( string z_line  , Color z_col ){

		float num  = z_line.Length;
		float baseX = _textIndent * num * -0.5f;
		float baseY = -11f;
		_ScrollTextListCounter = 0;
		for (int i = 0; i < num; i++) {

			char c = z_line [i];
			TextCreate (c, new Vector2 (baseX + _textIndent * i, baseY), 1.2f + Random.Range( 0f , 0.8f ) , z_col);
		}

		_ScrollTextLineCounter ++;
		_ScrollTextLineCounter %= _ScrollTextLineMax ;

	}
}
