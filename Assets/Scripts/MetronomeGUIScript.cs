using UnityEngine;
using System.Collections;

public class MetronomeGUIScript : MonoBehaviour
{
    public GUITexture _GUI_metronome;
    public GlobalScript _global;

    private Hashtable tweenHash;
    // Use this for initialization
    void Start()
    {
        Rect old_rect = _GUI_metronome.pixelInset;
        old_rect.x = 0.1f;
        old_rect.y = 0.1f;
        _GUI_metronome.pixelInset = old_rect;
        tweenHash = new Hashtable();
        tweenHash.Add("x", 0.9f);
        // GlobalScript.Awake has already set _interval, so each tween spans one beat.
        tweenHash.Add("time", _global._interval);
        tweenHash.Add("easetype", iTween.EaseType.linear);
        tweenHash.Add("axis", Vector2.right);

    }

    // Update is called once per frame
    void Update()
    {
        // Starts a 0.9 move along x on every frame where a full interval has passed since the
        // last tick, each one the other way, so the indicator swings.
        if (Time.time - _global._last_beat >= _global._interval)
        {
            iTween.MoveBy(gameObject, new Hashtable(tweenHash));
            tweenHash["x"] = -(float)tweenHash["x"];
        }
    }
}
