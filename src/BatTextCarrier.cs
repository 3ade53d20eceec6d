/*
 * Moves a carrier in a straight line over a fixed time while dragging a spawned sprite text half a
 * unit below it, then drops the text at a target point and destroys itself. registDirector must
 * come before SetTarget, because SetTarget spawns the text from the director's font object.
 * RegistID gives the id used to deregister from the director. FixedUpdate sets the position from
 * the elapsed fraction of the run and releases the text once that fraction reaches the put point.
 */
using UnityEngine;

public class BatTextCarrier : MonoBehaviour
{
    private Sprite _targetSprite;

    private Vector2 _targetPos;

    private Vector2 _moveStartPos;

    private Vector2 _moveEndPos;

    /// <summary>
    /// 0 while the text is still carried, 1 after it has been dropped.
    /// </summary>
    private int _state;

    private float _moveTimer;
    private float _targetTimer;
    private float _putTimer;
    private EndCreditDirector _director;

    private int _id = -1;

    private GameObject _textObj;
    private Color _color;

    void Start()
    {
    }

    private void FixedUpdate()
    {
        _moveTimer += Time.fixedDeltaTime;

        // When time runs out, text that is still carried is released first, so it always lands
        // before the carrier is removed.
        if( _moveTimer >= _targetTimer )
        {
            if (_state == 0)
            {
                ReleseText();
            }

            _director.RemoveCarrierObject(_id);
            Destroy(this.gameObject);
        }
        else
        {
            float t = _moveTimer / _targetTimer;
            // _putTimer is a fraction of the run, so it is compared with t in the range 0 to 1.
            if( _state == 0 && t >= _putTimer )
            {
                _state = 1;
                ReleseText();
            }

            Vector3 pos = transform.position;
            pos.x = (_moveEndPos.x - _moveStartPos.x) * t + _moveStartPos.x;
            pos.y = (_moveEndPos.y - _moveStartPos.y) * t + _moveStartPos.y;
            transform.position = pos;

            pullText();
        }
    }

    public void SetTarget(Vector2 z_startPos , Vector2 z_target , Sprite z_sprite , float z_time , Color z_col)
    {
        _targetSprite = z_sprite;
        _targetPos = z_target;
        _color = z_col;
        _moveStartPos = z_startPos;

        // ty is the vertical distance to the target in units of 24. Example: start y -12 and
        // target y 0 give ty 0.5. Then goalY is 12, the put fraction is 0.5, and the x offset is
        // doubled so the target lies halfway along the path.
        float ty = (z_target.y - z_startPos.y ) / 24f;
        float goalY = ( 1f - Mathf.Abs(ty) ) * Mathf.Sign(ty) * 24f + z_target.y;
        float goalX = z_startPos.x + (z_target.x - z_startPos.x) * (1f / Mathf.Abs(ty));

        _targetTimer = z_time;
        _putTimer = Mathf.Abs(ty);

        //設置位置の判定
        if( Mathf.Abs(goalX) >= 20f )
        {
            // If the extended path would pass x ±20, the run ends at ±20 instead. The put fraction
            // becomes the share of that x travel needed to reach the target.
            float directGoalX = 20f * Mathf.Sign(goalX);
            float xSpace = directGoalX - z_startPos.x;
            float xTime = (z_target.x - z_startPos.x) / xSpace;

            goalX = directGoalX;
            goalY = z_startPos.y + (z_target.y - z_startPos.y) * (1f / xTime);
            _putTimer = Mathf.Abs(xTime);
        }

        _moveEndPos = new Vector2(goalX, goalY);

        Vector3 pos = transform.position;
        pos.x = _moveStartPos.x;
        pos.y = _moveStartPos.y;
        transform.position = pos;

        _moveTimer = 0f;

        putText();
    }

    public void registDirector( EndCreditDirector z_dir )
    {
        _director = z_dir;
    }

    private void putText()
    {
        Vector3 pos = transform.position;
        GameObject obj = Instantiate(_director.GetObjects()._font);

        Vector3 fpos = obj.transform.position;
        fpos.x = pos.x;
        fpos.y = pos.y - 0.5f;
        obj.transform.position = fpos;

        obj.GetComponent<SpriteRenderer>().color = _color;

        var font = obj.GetComponent<SelbemexFontControl>();
        font.SetSpriteImage(_targetSprite);
        font.SetScale(1.2f);
        _director.RegistTextObject(obj);

        _textObj = obj;
        // The collider stays off while the text is carried; ReleseText turns it back on.
        _textObj.GetComponent<BoxCollider2D>().enabled = false;

    }

    private void pullText()
    {
        if (_textObj != null)
        {
            Vector3 pos = transform.position;

            Vector3 fpos = _textObj.transform.position;
            fpos.x = pos.x;
            fpos.y = pos.y - 0.5f;
            _textObj.transform.position = fpos;
        }
    }

    private void ReleseText()
    {
        Vector3 pos = _textObj.transform.position;
        pos.x = _targetPos.x;
        pos.y = _targetPos.y;
        _textObj.transform.position = pos;
        _textObj.GetComponent<BoxCollider2D>().enabled = true;

        // Clearing the reference stops pullText from moving the dropped text.
        _textObj = null;
    }

    public void RegistID(int z_id)
    {
        _id = z_id;
    }

    public void ForceDestroyTriger()
    {
        // Only a carrier that has been given an id deregisters and destroys itself.
        if (_id != -1)
        {
            _director.RemoveCarrierObject(_id);
            Destroy(this.gameObject);
        }
    }
}
