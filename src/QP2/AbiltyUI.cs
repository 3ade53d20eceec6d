/*
 * Drives a small ability panel. Awake finds a cursor child and three Image children by name.
 * SetParam then moves the cursor to the chosen slot and sets each icon's sprite from _images by
 * cost, and a false flag forces that icon unlit. _images is read as unlit/lit pairs (0/1 mist, 2/3
 * bat, 4/5 zasha), so it needs six entries, and Awake must run first.
 */
using UnityEngine;
using UnityEngine.UI;


namespace  QP2
{
    public class AbiltyUI : MonoBehaviour
    {
        Transform _curcol;
        Image _mist;
        Image _zasha;
        Image _bat;
        public Sprite[] _images;

        void Awake()
        {
            _curcol = transform.Find("cursol");
            _mist = transform.Find("mist").GetComponent<Image>();
            _zasha = transform.Find("zasha").GetComponent<Image>();
            _bat = transform.Find("bat").GetComponent<Image>();

        }

        public void SetParam(int z_id, int z_cost, bool z_mask0, bool z_mask1, bool z_mask2)
        {
            Vector3 pos = _curcol.localPosition;
            // Slots are 27 units apart and centred on id 1: id 0 gives -27, id 1 gives 0, id 2
            // gives 27.
            pos.x = z_id * 27 - 27;
            _curcol.localPosition = pos;


            // Each cost step lights one more icon: 1 lights mist, 2 adds bat, and 3 or more adds
            // zasha, while 0 or a negative cost leaves all three unlit.
            if (z_cost >= 3)
            {
                _mist.sprite = _images[1];
                _bat.sprite  = _images[3];
                _zasha.sprite = _images[5];

            }
            else if (z_cost >= 2)
            {
                _mist.sprite = _images[1];
                _bat.sprite = _images[3];
                _zasha.sprite = _images[4];
            }
            else if (z_cost >= 1)
            {
                _mist.sprite = _images[1];
                _bat.sprite = _images[2];
                _zasha.sprite = _images[4];

            }
            else
            {
                _mist.sprite = _images[0];
                _bat.sprite = _images[2];
                _zasha.sprite = _images[4];

            }


            // A false flag wins over the cost tier, so cost 3 with z_mask1 false still shows bat
            // unlit.
            if(!z_mask0)
            {
                _mist.sprite = _images[0];
            }
            if (!z_mask1)
            {
                _bat.sprite = _images[2];

            }
            if (!z_mask2)
            {
                _zasha.sprite = _images[4];
            }
        }
    }

}
