/*
 * Plays a scripted scene built from eleven characters requested from the director. init places
 * them off screen, then Proc, called once per frame, walks `_seq` through timed stages. phase00
 * sends handles 0–4 and 9 rightward while phase00_proc swaps walk and attack animations on a
 * half-second rhythm. phase01 then puts two groups on opposite sides and drives them toward each
 * other, and phase01_proc runs two separate timelines on `_phaseSeq` and `_phaseSeq2`. Each phase
 * start resets the shared `_time`, so the thresholds inside a _proc method count from that phase's
 * start, and Proc returns false once the scene is over.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShowSeq02 : ShowSeqBase {
  public override void init()
  {
    // The list is rebuilt here because every later call addresses characters through it by handle.
    _objList = new List<GameObject>();
    // CreateChara hands out handles 0, 1, 2… in call order, and only for objects that were
    // actually created. These nine calls therefore yield handles 0–8 only if every creation
    // succeeds; a failure would shift every later handle the script uses.
    CreateChara(0);
    CreateChara(2);
    CreateChara(4);
    CreateChara(3);
    CreateChara(4);
    CreateChara(2);
    CreateChara(4);
    CreateChara(3);
    CreateChara(4);
    // GetGameObject(0) must already find an object here, because the override component is read
    // from it straight away.
    PlayerTextureUpdate(0);

    // Handle 0 and handles 1–4 start on the left with 1 as the second SetPos argument. Handles 5–8
    // start mirrored on the right with -1.
    GetGameObject(0).GetComponent<ShowCharControl>().SetPos(new Vector3(  -16.0f,  0.0f, 0.0f), 1);//left
    GetGameObject(1).GetComponent<ShowCharControl>().SetPos(new Vector3(  -25.0f,  0.0f, 0.0f), 1);
    GetGameObject(2).GetComponent<ShowCharControl>().SetPos(new Vector3(  -27.0f,  0.0f, 0.0f), 1);
    GetGameObject(3).GetComponent<ShowCharControl>().SetPos(new Vector3(  -29.0f,  0.0f, 0.0f), 1);
    GetGameObject(4).GetComponent<ShowCharControl>().SetPos(new Vector3(  -31.0f,  0.0f, 0.0f), 1);
    GetGameObject(5).GetComponent<ShowCharControl>().SetPos(new Vector3(  25.0f,  0.0f, 0.0f), -1);
    GetGameObject(6).GetComponent<ShowCharControl>().SetPos(new Vector3(  27.0f,  0.0f, 0.0f), -1);
    GetGameObject(7).GetComponent<ShowCharControl>().SetPos(new Vector3(  29.0f,  0.0f, 0.0f), -1);
    GetGameObject(8).GetComponent<ShowCharControl>().SetPos(new Vector3(  31.0f,  0.0f, 0.0f), -1);

    // Handles 9 and 10 are created only after the nine ground characters have been placed, so they
    // get the next two handles. Both start at x = -36, one unit above the others' y = 0.
    CreateChara(10);
    GetGameObject(9).GetComponent<ShowCharControl>().SetPos(new Vector3( -36.0f,  1.0f, 0.0f), 1);
    CreateChara(10);
    GetGameObject(10).GetComponent<ShowCharControl>().SetPos(new Vector3( -36.0f,  1.0f, 0.0f), 1);
  }

  // Update is called once per frame
  public override bool Proc()
  {
    // `_time` grows on every call, including the frame that enters a new case. Each stage resets
    // it first so its own threshold is measured from that point.
    _time += Time.deltaTime;
    switch (_seq)
    {
      case 0:
        // Resetting on the first frame makes stage 1's one-second wait count from the first Proc
        // call instead of from when `_time` last changed.
        _time = 0.0f;
        _seq++;
        break;
      case 1://出現
        if (_time < 1.0f)
        {
          break;
        }
        // phase00 resets `_time` again itself, so phase00_proc's cues and the 6-second limit below
        // share one origin.
        _time = 0.0f;
        phase00();
        _seq++;
        break;
      case 2://出現
        // phase00_proc runs before the time check. As a result, every cue it holds from 0.5 to 4.0
        // seconds fires inside this 6-second stage.
        phase00_proc();
        if (_time < 6.00f)
        {
          break;
        }
        _time = 0.0f;
        _seq++;
        break;
      case 3:
        // `_time` is 0 plus a non-negative deltaTime here, so this test never holds and phase01
        // starts on the first frame of stage 3.
        if (_time < 0.0f)
        {
          break;
        }
        phase01();
        _seq++;
        break;
      case 4:
        phase01_proc();
        if (_time < 6.00f)
        {
          break;
        }
        // In map mode `_seq` jumps to 100, which no case matches, so the next Proc returns false
        // at once and no area name is shown. Otherwise the area name is put up, stage 5 waits 2
        // seconds, and stage 6 adds one frame before `_seq` reaches 7 and Proc returns false.
        if (_enableMapWork) {
          _seq = 100;
        } else {
          _director.AreaNamePut();
          _time = 0.0f;
          _seq++;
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

  void phase00() {
    // Handle 0 targets x = 26, past the 16–22 stops of handles 1–4. It also gets 4.0 as the second
    // SetMove argument, where the group gets 5.0.
    GetGameObject(0).GetComponent<ShowCharControl>().SetMove(new Vector3( 26.0f,  0.0f, 0.0f), 4.0f);
    GetGameObject(1).GetComponent<ShowCharControl>().SetMove(new Vector3( 22.0f,  0.0f, 0.0f), 5.0f);
    GetGameObject(2).GetComponent<ShowCharControl>().SetMove(new Vector3( 20.0f,  0.0f, 0.0f), 5.0f);
    GetGameObject(3).GetComponent<ShowCharControl>().SetMove(new Vector3( 18.0f,  0.0f, 0.0f), 5.0f);
    GetGameObject(4).GetComponent<ShowCharControl>().SetMove(new Vector3( 16.0f,  0.0f, 0.0f), 5.0f);

    // Handle 9 keeps its y of 1 and heads from -36 toward x = 16.
    GetGameObject(9).GetComponent<ShowCharControl>().SetMove(new Vector3( 16.0f,  1.0f, 0.0f), 2.5f);

    GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("walk",0);
    GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("walk",0);


    // Both counters are reset here so phase00_proc starts at its first cue.
    _time = 0.0f;
    _phaseSeq = 0;
  }

  void phase00_proc() {
    // Every case waits for its own threshold and then advances `_phaseSeq` once. Although this
    // runs every frame, each cue therefore fires exactly once and in order. The attack passes
    // through handles 1, 2, 4, 3, 1, 2, 4 every 0.5 seconds, and the previous attacker goes back
    // to walk.
    switch (_phaseSeq) {
      case 0:
        if (_time < 0.5f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq++;
        break;
      case 1:
        if (_time < 1.0f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq++;
        break;
      case 2:
        if (_time < 1.5f) break;
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("attack",0);
        // Handle 0 gets a jump at 1.5 seconds, with "walk" passed as SetJump's last argument,
        // while handle 4 takes over the attack.
        GetGameObject(0).GetComponent<ShowCharControl>().SetJump(5, 3.0f, 0.6f, 1, "walk");
        GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("jump",0);_phaseSeq++;
        break;
      case 3:
        if (_time < 2.0f) break;
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq++;
        break;
      case 4:
        if (_time < 2.5f) break;
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("attack",0);
        // The position is read from handle 3's transform on the frame this cue fires, so handle 9
        // is placed one unit above wherever handle 3 has walked to by 2.5 seconds.
        Vector3 pos04 = GetGameObject(3).transform.position;
        pos04.y += 1.0f;
        GetGameObject(9).GetComponent<ShowCharControl>().SetPos(pos04, 1);
        // Handle 9 is given priority 12 and sent on to (16, 1), with 0.8 in place of its earlier
        // 2.5.
        GetGameObject(9).GetComponent<ShowCharControl>().SetPriority(12);
        GetGameObject(9).GetComponent<ShowCharControl>().SetMove(new Vector3(16.0f, 1.0f, 0.0f), 0.8f);_phaseSeq++;
        break;
      case 5:
        if (_time < 3.0f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq++;
        break;
      case 6:
        if (_time < 3.5f) break;
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq++;
        break;
      case 7:
        if (_time < 4.0f) break;
        // This leaves `_phaseSeq` at 8, which no case matches. Later frames of stage 2 do nothing
        // until phase01 resets the counter.
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("walk",0);_phaseSeq++;
        break;
    }
  }

  void phase01() {
    // The layout mirrors init: handles 0–4 move to the right side with -1, and handles 5–8 move to
    // the left with 1.
    GetGameObject(0).GetComponent<ShowCharControl>().SetPos(new Vector3(  16.0f,  0.0f, 0.0f),-1);
    GetGameObject(1).GetComponent<ShowCharControl>().SetPos(new Vector3(  25.0f,  0.0f, 0.0f),-1);
    GetGameObject(2).GetComponent<ShowCharControl>().SetPos(new Vector3(  27.0f,  0.0f, 0.0f),-1);
    GetGameObject(3).GetComponent<ShowCharControl>().SetPos(new Vector3(  29.0f,  0.0f, 0.0f),-1);
    GetGameObject(4).GetComponent<ShowCharControl>().SetPos(new Vector3(  31.0f,  0.0f, 0.0f),-1);
    GetGameObject(5).GetComponent<ShowCharControl>().SetPos(new Vector3( -25.0f,  0.0f, 0.0f), 1);
    GetGameObject(6).GetComponent<ShowCharControl>().SetPos(new Vector3( -27.0f,  0.0f, 0.0f), 1);
    GetGameObject(7).GetComponent<ShowCharControl>().SetPos(new Vector3( -29.0f,  0.0f, 0.0f), 1);
    GetGameObject(8).GetComponent<ShowCharControl>().SetPos(new Vector3( -31.0f,  0.0f, 0.0f), 1);


    // Handle 0 heads for the centre, x = 0, with 1.95 as the second argument, while the two groups
    // use 6.0.
    GetGameObject(0).GetComponent<ShowCharControl>().SetMove(new Vector3(  0.0f,  0.0f, 0.0f), 1.95f);

    // The two groups cross. Handles 1–4 head for -22 to -16 and handles 5–8 head for 22 to 16, so
    // each one ends where its mirror partner's target lies.
    GetGameObject(1).GetComponent<ShowCharControl>().SetMove(new Vector3(-22.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(2).GetComponent<ShowCharControl>().SetMove(new Vector3(-20.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(3).GetComponent<ShowCharControl>().SetMove(new Vector3(-18.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(4).GetComponent<ShowCharControl>().SetMove(new Vector3(-16.0f,  0.0f, 0.0f), 6.0f);

    GetGameObject(5).GetComponent<ShowCharControl>().SetMove(new Vector3( 22.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(6).GetComponent<ShowCharControl>().SetMove(new Vector3( 20.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(7).GetComponent<ShowCharControl>().SetMove(new Vector3( 18.0f,  0.0f, 0.0f), 6.0f);
    GetGameObject(8).GetComponent<ShowCharControl>().SetMove(new Vector3( 16.0f,  0.0f, 0.0f), 6.0f);

    // The loop covers handles 0–8 only, so handles 9 and 10 keep whatever animation they already
    // have.
    for (int i = 0; i < 9; i++) {
      GetGameObject(i).GetComponent<ShowCharControl>().SetAnime("walk", 0);
    }

    // Each pair, 1/5, 2/6, 3/7 and 4/8 (tagged r0–r3), gets the same zero first vector and second
    // vectors that differ only in the sign of x, growing from 8 to 14.
    GetGameObject(1).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3( 8.0f, -16.0f, 0.0f));//r0
    GetGameObject(2).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(10.0f, -16.0f, 0.0f));//r1
    GetGameObject(3).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(12.0f, -16.0f, 0.0f));//r2
    GetGameObject(4).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(14.0f, -16.0f, 0.0f));//r3
    GetGameObject(5).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(-8.0f, -16.0f, 0.0f));//r0
    GetGameObject(6).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(-10.0f, -16.0f, 0.0f));//r1
    GetGameObject(7).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(-12.0f, -16.0f, 0.0f));//r2
    GetGameObject(8).GetComponent<ShowCharControl>().SetTrigerDead(new Vector3(0,0,0), new Vector3(-14.0f, -16.0f, 0.0f));//r3

    // All three values are reset because phase01_proc reads `_time` together with both sequence
    // counters.
    _time = 0.0f;
    _phaseSeq = 0;
    _phaseSeq2 = 0;
  }
  void phase01_proc()
  {
    // The two switches run one after the other on the same frame but do not depend on each other.
    // This first one drives only handle 0. It sets the wait animation at 2.0 seconds, flips
    // direction every 0.2 seconds, changes animation at 2.4, and finally switches to "bat" and
    // moves upward at 2.8.
    switch (_phaseSeq) {
      case 0:
        if (_time < 2.0f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("wait",0);
        GetGameObject(0).GetComponent<ShowCharControl>().SetDirection(+1);
        _phaseSeq++;
        break;
      case 1:
        if (_time < 2.2f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetDirection(-1);
        _phaseSeq++;
        break;
      case 2:
        if (_time < 2.4f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("change_in",0);
        GetGameObject(0).GetComponent<ShowCharControl>().SetDirection(+1);
        _phaseSeq++;
        break;
      case 3:
        if (_time < 2.6f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetDirection(-1);
        _phaseSeq++;
        break;
      case 4:
        if (_time < 2.8f) break;
        GetGameObject(0).GetComponent<ShowCharControl>().SetAnime("bat",0);
        // After this `_phaseSeq` is 5, which no case matches, so handle 0 is left on its last
        // move.
        GetGameObject(0).GetComponent<ShowCharControl>().SetMove(new Vector3(0,16.0f,0),1.5f);
        _phaseSeq++;
        break;
    }
    // The second timeline acts on the mirror pairs in step, starting at 1.5 seconds and moving on
    // every 0.5 seconds.
    switch (_phaseSeq2) {
      case 0:
        if (_time < 1.5f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(5).GetComponent<ShowCharControl>().SetAnime("attack",0);
        _phaseSeq2++;
        break;
      case 1:
        if (_time < 2.0f) break;
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(5).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(6).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq2++;
        break;
      case 2:
        if (_time < 2.5f) break;
        GetGameObject(2).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(6).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(7).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq2++;
        break;
      case 3:
        if (_time < 3.0f) break;
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(7).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(8).GetComponent<ShowCharControl>().SetAnime("attack",0);
        // Handles 9 and 10 are placed one unit above handles 3 and 7 as they stand on this frame.
        // They then head in opposite directions: 9 with -1 toward x = -16, and 10 with 1 toward x
        // = 16.
        Vector3 ppp = GetGameObject(3).transform.position;
        ppp.y += 1.0f;
        GetGameObject(9).GetComponent<ShowCharControl>().SetPos(ppp, -1);
        GetGameObject(9).GetComponent<ShowCharControl>().SetPriority(12);
        GetGameObject(9).GetComponent<ShowCharControl>().SetMove(new Vector3(-16.0f, 1.0f, 0.0f), 1.0f);
        Vector3 qqq = GetGameObject(7).transform.position;
        qqq.y += 1.0f;
        GetGameObject(10).GetComponent<ShowCharControl>().SetPos(qqq, 1);
        GetGameObject(10).GetComponent<ShowCharControl>().SetPriority(12);
        GetGameObject(10).GetComponent<ShowCharControl>().SetMove(new Vector3(16.0f, 1.0f, 0.0f), 1.0f);
        _phaseSeq2++;
        break;
      case 4:
        if (_time < 3.5f) break;
        GetGameObject(4).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(8).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(1).GetComponent<ShowCharControl>().SetAnime("attack",0);
        GetGameObject(5).GetComponent<ShowCharControl>().SetAnime("attack",0);_phaseSeq2++;
        break;
      case 5:
        if (_time < 4.0f) break;
        // This is the last cue, because `_phaseSeq2` becomes 6 and no case matches it.
        GetGameObject(3).GetComponent<ShowCharControl>().SetAnime("walk",0);
        GetGameObject(7).GetComponent<ShowCharControl>().SetAnime("walk",0);_phaseSeq2++;
        break;
    }
  }
}
