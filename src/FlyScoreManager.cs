using System.Collections.Generic;
using UnityEngine;
using TMPro;

/// <summary>
/// Scene object named "FlyScoreManager": shows points where an enemy fell. Each copy of _flyScore
/// (a world-space text) rises and fades for a second, then is destroyed.
/// </summary>
public class FlyScoreManager : MonoBehaviour
{
    public GameObject _flyScore;
    const float _lifeTime = 1.0f;
    const float _riseSpeed = 1.5f;

    private class FlyScore
    {
        public GameObject _obj;
        public TMP_Text _text;
        public float _time;
    }
    private List<FlyScore> _list = new List<FlyScore>();

    void Update()
    {
        for (int i = _list.Count - 1; i >= 0; i--)
        {
            FlyScore f = _list[i];
            f._time += Time.deltaTime;
            if (f._obj == null || f._time >= _lifeTime)
            {
                Destroy(f._obj);
                _list.RemoveAt(i);
                continue;
            }
            f._obj.transform.position += new Vector3(0, _riseSpeed * Time.deltaTime, 0);
            Color c = f._text.color;
            c.a = 1.0f - f._time / _lifeTime;
            f._text.color = c;
        }
    }

    public void CreateFlyScore(int z_score, float z_x, float z_y)
    {
        GameObject obj = Instantiate(_flyScore);
        obj.transform.position = new Vector3(z_x, z_y, obj.transform.position.z);
        FlyScore f = new FlyScore();
        f._obj = obj;
        f._text = obj.GetComponentInChildren<TMP_Text>();
        f._text.text = z_score.ToString();
        _list.Add(f);
    }

    /// <summary>
    /// Chain scoring for one shot: the n-th enemy it hits (z_hitCount = n - 1) is worth n, counted
    /// as stars (type 1) or as n × 100 points (type 0). Shows it and returns it.
    /// </summary>
    public int CreateFlyScoreAtCounter(int z_attackType, int z_hitCount, float z_x, float z_y)
    {
        int score = z_hitCount + 1;
        if (z_attackType == 0)
        {
            score *= 100;
        }
        CreateFlyScore(score, z_x, z_y);
        return score;
    }
}
