/*
 * Fills the talk window with a line of text and a speaker portrait. SetMessageText disables every
 * text component, then enables and fills only the one for the given language index. SetFace
 * chooses a portrait sprite, and Cursol toggles the cursor image.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class MessageController : MonoBehaviour
{
    public TextMeshProUGUI _message;
    public TextMeshProUGUI _messageJP;
    public TextMeshProUGUI _messageCH1;
    public TextMeshProUGUI _messageCH2;
    public TextMeshProUGUI _messageKOR;
    public TextMeshProUGUI _messageSP;

    public Sprite[] _faceSprite;
    public Image _faceImage;
    public Image _cursor;

        public void SetMessageText(string z_mes,int z_langage)
    {
        _message.enabled = false;
        _messageJP.enabled = false;
        _messageCH1.enabled = false;
        _messageCH2.enabled = false;
        _messageKOR.enabled = false;
        _messageSP.enabled = false;
        // Indexes 5, 6 and 7 all write to _messageSP; any other index leaves every text component
        // disabled.
        switch (z_langage)
        {
            case 0:
                _message.enabled = true;
                _message.text = z_mes;
                break;

            case 1:
                _messageJP.enabled = true;
                _messageJP.text = z_mes;
                break;

            case 2:
                _messageCH1.enabled = true;
                _messageCH1.text = z_mes;
                break;

            case 3:
                _messageCH2.enabled = true;
                _messageCH2.text = z_mes;
                break;

            case 4:
                _messageKOR.enabled = true;
                _messageKOR.text = z_mes;
                break;

            case 5:
                _messageSP.enabled = true;
                _messageSP.text = z_mes;
                break;

            case 6:
                _messageSP.enabled = true;
                _messageSP.text = z_mes;
                break;
            case 7:
                _messageSP.enabled = true;
                _messageSP.text = z_mes;
                break;
        }
    }

    public void SetFace(int z_id)
    {
        // Id 0 means the player portrait: body type 0 uses sprite 0 and body type n uses sprite n
        // + 2, so body type 1 gives index 3. Other ids index _faceSprite directly, so 1 and 2 sit
        // below the body-type portraits.
        if (z_id == 0)
        {
            if (GameDirector._playerBodyType == 0)
            {
                _faceImage.sprite = _faceSprite[0];
            }
            else
            {
                _faceImage.sprite = _faceSprite[0+ 2 + GameDirector._playerBodyType];
            }
        }
        else
        {
            _faceImage.sprite = _faceSprite[z_id];
        }
    }

    public void Cursol(bool z_on)
    {
        _cursor.enabled = z_on;
    }


}
