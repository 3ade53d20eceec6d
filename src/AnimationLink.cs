/*
 * Keeps this object's Animator on layer 0 matching a parent Animator. Each frame it plays the
 * parent's current state when the state hashes differ and copies the parent's speed.
 */
using UnityEngine;

public class AnimationLink : MonoBehaviour
{
    public Animator _parent;
    private Animator _main;    //自分のAnimator

    AnimatorClipInfo[] _parentclip;
    AnimatorClipInfo[] _mainclip;

    void Awake()
    {
        _main = this.GetComponent<Animator>();

        _parentclip = _parent.GetCurrentAnimatorClipInfo(0);
        _mainclip = _main.GetCurrentAnimatorClipInfo(0);
    }

    // Update is called once per frame
    void Update()
    {
        int parentnum = _parent.GetCurrentAnimatorStateInfo(0).shortNameHash;
        int mainnum = _main.GetCurrentAnimatorStateInfo(0).shortNameHash;
        
        if (parentnum != mainnum)
        {
            // The parent's hash is passed straight to Play, so matching works only when both
            // controllers share state names.
            _main.Play(parentnum);
        }
        float s = _parent.speed;
        _main.speed = s;
    }
}
