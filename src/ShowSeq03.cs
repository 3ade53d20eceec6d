/*
 * Plays a six-character scene. Handle 0 comes down from y = 12, handle 1 stands on the ground, and
 * handles 2–5 hang at y = 12. Proc waits one second, calls phase00, then runs phase00_proc every
 * frame for 12 seconds before ending. phase00_proc fires its cues once each from the shared
 * `_time`. Handle 4 needs a ShowSpiderStrings component as well as ShowCharControl.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowSeq03 : ShowSeqBase {
  public override void init()
  {
    _objList = new List<GameObject>();
    CreateChara(0);
    CreateChara(1);
    CreateChara(11);
    CreateChara(11);
    CreateChara(11);
    CreateChara(11);
    PlayerTextureUpdate(0);


    // Handles 0 and 2–5 start at y = 12, with handle 0 at x = -12 and the others at -8, -4, 4 and
    // 8. Only handle 1 starts at ground level, further left at x = -18.
    GetGameObject(0).GetComponent<ShowCharControl>().SetPos(new Vector3(-12.0f, 12.0f, 0.0f), 1);//left
    GetGameObject(1).GetComponent<ShowCharControl>().SetPos(new Vector3(-18.0f,  0.0f, 0.0f), 1);
    GetGameObject(2).GetComponent<ShowCharControl>().SetPos(new Vector3( -8.0f, 12.0f, 0.0f), 1);
    GetGameObject(3).GetComponent<ShowCharControl>().SetPos(new Vector3( -4.0f, 12.0f, 0.0f), 1);
    GetGameObject(4).GetComponent<ShowCharControl>().SetPos(new Vector3(  4.0f, 12.0f, 0.0f), 1);
    GetGameObject(5).GetComponent<ShowCharControl>().SetPos(new Vector3(  8.0f, 12.0f, 0.0f), 1);
  }

  // Update is called once per frame
  public override bool Proc()
  {
    _time += Time.deltaTime;
    switch (_seq)
    {
      case 0:
        _time = 0.0f;
        _seq++;
        break;
      case 1:
        if (_time < 1.0f)
        {
          break;
        }
        _time = 0.0f;
        phase00();
        _seq++;
        break;
      case 2:
        phase00_proc();
        if (_time < 12.0f)
        {
          break;
        }
        // Map mode ends the scene on the next call. Otherwise `_seq` goes straight to 5, because
        // this class has no stages 3 or 4; stage 5 waits 2 seconds and stage 6 adds one frame.
        if ( _enableMapWork ) {
          _seq = 100;
        }
        else
        {
          _director.AreaNamePut();
          _time = 0.0f;
          _seq = 5;
        }
        break;
      case 5:
        if (_time >= 2.0f) _seq++;
        break;
      case 6:
        _seq++;
        break;
      default:
        return false;
    }

    return true;
  }




  void phase00()
  {
    //A空から紐に乗って現れる
    GetGameObject(0).GetComponent<ShowCharControl>().SetMove(new Vector3( 0.0f,  2.0f, 0.0f), 5.6f);
    GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("fall",0);
    GetGameObject(0).GetComponent<ShowCharControl>().SetAnimeSpeed(0.75f);
    //B
    GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("shot",1);

    //Cスパイダーが登場
    GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(5).GetComponent<ShowCharControl>().SetAnime("walk",0);

    _time = 0.0f;
    _phaseSeq = 0;
  }

  /// <summary>
  /// Case 0 only spends one frame. Cases 3 and 10 are joined by jumping the counter to 10. The last
  /// cue sits at 5.61 seconds and case 13 stops advancing at 14, so the rest of Proc's 12 seconds
  /// passes with no further cues.
  /// </summary>
  void phase00_proc() {
    switch (_phaseSeq) {
      case 0:
        _phaseSeq++;
        break;
      case 1:
        if (_time < 2) break;
        // The outer pair, handles 2 and 5, go down to y = -12 at 2 seconds. The inner pair, 3 and
        // 4, follow at 3.5 seconds.
        GetGameObject(2).GetComponent<ShowCharControl>().SetMove(new Vector3(-8.0f, -12.0f, 0.0f), 3.0f);
        GetGameObject(5).GetComponent<ShowCharControl>().SetMove(new Vector3( 8.0f, -12.0f, 0.0f), 3.0f);
        _phaseSeq++;
        break;
      case 2:
        if (_time < 3.5f) break;
        GetGameObject(4).GetComponent<ShowCharControl>().SetMove(new Vector3( 4.0f, -12.0f, 0.0f), 3.0f);
        GetGameObject(3).GetComponent<ShowCharControl>().SetMove(new Vector3(-4.0f, -12.0f, 0.0f), 3.0f);
        _phaseSeq++;
        break;
      case 3:
        if (_time < 3.8f) break;
        _phaseSeq = 10;
        break;
      case 10:
        if (_time < 4.0f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetMove(new Vector3( 3.0f, 0.0f, 0.0f), 1.0f);
        _phaseSeq++;
        break;
      case 11:
        if (_time < 5.0f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("tame3a",0);
        // Handle 1 gets the "tame3a" animation and a jump with -3.0 as SetJump's first argument.
        // At the same time handles 2, 3 and 5 switch to attack and move back up.
        GetGameObject(1).GetComponent<ShowCharControl>().SetJump(-3.0f, 3.0f, 0.6f, 1, "tame3a");
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(5).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(2).GetComponent<ShowCharControl>().SetMove(new Vector3(-8.0f, 18.0f, 0.0f), 2.0f);
        GetGameObject(3).GetComponent<ShowCharControl>().SetMove(new Vector3(-4.0f, 18.0f, 0.0f), 2.0f);
        GetGameObject(5).GetComponent<ShowCharControl>().SetMove(new Vector3( 8.0f, 12.0f, 0.0f), 2.0f);
        // Handle 4 alone gets the dead trigger. Its string stops drawing because ShowSpiderStrings
        // turns its LineRenderer off on every frame while disabled.
        GetGameObject(4).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(4.0f, 0.0f, 0.0f), new Vector3(8.0f, -16.0f, 0.0f));
        GetGameObject(4).GetComponent<ShowSpiderStrings>().SetEnable(false);

        _phaseSeq++;
        break;
      case 12:
        if (_time < 5.61f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("wait",0);
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("tame3b",0);
        // Handles 0 and 1 get moves that end at y = 0.5 and y = -13.5, each with 5.3 as the second
        // argument.
        GetGameObject(0).GetComponent<ShowCharControl>().SetMove(new Vector3( 0.0f, -11.5f, 0.0f), 5.3f);
        GetGameObject(1).GetComponent<ShowCharControl>().SetMove(new Vector3( 0.0f, -13.5f, 0.0f), 5.3f);
        _phaseSeq++;
      break;
      case 13:
        if (_time >= 7.5f) _phaseSeq++;
        break;
    }
  }
}
