/*
 * Holds the state shared by the scene scripts: the `_seq` stage counter, two sub-phase counters, a
 * phase timer, and the character list addressed by integer handle. Subclasses override init and
 * Proc, create characters through `_director`, and look them up again by the handle returned.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowSeqBase {
  protected int _seq = 0;//基本シーケンス
  protected int _phaseSeq = 0;
  protected int _phaseSeq2 = 0;//状態割り込み用
  protected float _time = 0.0f;
  //ローカル変数
  protected List<GameObject> _objList;
  protected int _incID = 0;
  public ShowDirector _director;
  protected bool _enableMapWork = false;

  public virtual bool Proc()
  {
    _time = 0.0f;
    return true;
  }
  public virtual void init()
  {
    _objList = new List<GameObject>();
  }
 
  /// <summary>
  /// The handle comes from `_incID` and is written into the object's ShowCharControl `_id`. A
  /// failed creation returns -1 and leaves the counter unchanged.
  /// </summary>
  protected int CreateChara(int z_index) {
    int id = -1;
    GameObject newObj = _director.CreateObject(z_index);
    if (newObj) {
      id = _incID++;
      newObj.GetComponent<ShowCharControl>()._id = id;
      _objList.Add(newObj);
    }
    return id;
  }
  /// <summary>
  /// Searches the list in order and returns the first object whose `_id` matches, or null when no
  /// object matches.
  /// </summary>
  protected GameObject GetGameObject(int z_handle) {
    foreach (GameObject o in _objList) {
      if (o.GetComponent<ShowCharControl>()._id == z_handle) {
        return o;
      }
    }
    return null;
  }

  protected void PlayerTextureUpdate(int z_index) {
    GameObject gameObject = GetGameObject(z_index);
    _director.GetPlayerTexManager()._over = gameObject.GetComponent<OverrideSprite>();
    _director.GetPlayerTexManager().OverRideSprite(GameDirector._playerBodyType, GameDirector._playerUmbleraType);
  }

  /// <summary>
  /// Setting this flag makes the shown subclasses end at `_seq` = 100 instead of putting up the
  /// area name.
  /// </summary>
  public void EnableMapMode()
  {
    _enableMapWork = true;
  }
}
