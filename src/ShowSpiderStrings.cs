/*
 * Draws a vertical two-point line above its object on every frame while enabled. The top point
 * follows the object's height.
 */
using UnityEngine;

public class ShowSpiderStrings : MonoBehaviour {
  public LineRenderer _spiderString;

  Vector3[] _stringPos = new Vector3[2];
  private bool _enable = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
    if ( !_enable ) {
      _spiderString.enabled = false;
      return;
    }
    //変数設定
    _stringPos[0].y = 0.75f;
    // The lower point sits at 0.75. With the object at y = 0 the upper point is at 12.75; with the
    // object at y = 12 both points are at 0.75, so the line has no length.
    _stringPos[1].y = 12.0f - gameObject.transform.position.y + 0.75f;
    _stringPos[0].x = 0.0f;
    _stringPos[1].x = 0.0f;
    _spiderString.SetPositions(_stringPos); 
  }

  public void SetEnable(bool z_enable)
  {
    _enable = z_enable;
  }

}
