/*
 * Fills a talk box that has one text field per language index. SetText hides every field, then
 * shows and fills only the field for the given index. Indexes 5, 6 and 7 all use _textSP, and any
 * other index leaves every field hidden.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

#pragma warning disable 0649
public class UIeventControler : MonoBehaviour
{
    [SerializeField]public GameObject _talk;
    [SerializeField]public Image _face;
    [SerializeField]public TextMeshProUGUI _textEN;
    [SerializeField]public TextMeshProUGUI _textJP;
    [SerializeField]public TextMeshProUGUI _textCH1;
    [SerializeField]public TextMeshProUGUI _textCH2;
    [SerializeField]public TextMeshProUGUI _textKOR;
    [SerializeField]public TextMeshProUGUI _textSP;
    [SerializeField]public GameObject _push;
    [SerializeField]public Sprite[] _faceImage;

    public void SetText(string z_text,int z_lang)
    {
        // Hiding all the fields first keeps text from a previous language from staying visible.
        _textEN.enabled = false;
        _textJP.enabled = false;
        _textCH1.enabled = false;
        _textCH2.enabled = false;
        _textKOR.enabled = false;
        _textSP.enabled = false;

        switch(z_lang)
        {
            case 0:
            _textEN.enabled = true;
            _textEN.text = z_text;
            break;
            case 1:
            _textJP.enabled = true;
            _textJP.text = z_text;
            break;
            case 2:
            _textCH1.enabled = true;
            _textCH1.text = z_text;
            break;
            case 3:
            _textCH2.enabled = true;
            _textCH2.text = z_text;
            break;
            case 4:
            _textKOR.enabled = true;
            _textKOR.text = z_text;
            break;
            case 5:
            _textSP.enabled = true;
            _textSP.text = z_text;
            break;
            // Indexes 6 and 7 share the _textSP field with index 5.
            case 6:
            case 7:
            _textSP.enabled = true;
            _textSP.text = z_text;
            break;
            default:
            break;
        }
    }

}
