/*
 * Moves a skill ball through three timed flights with iTween in local space, ignoring time scale.
 * ResetToBeginning shows the ball at a fixed start point and sends it along a curve. When that
 * ends, iTween calls OnFlyInFinished, which starts a zig-zag run to the left. FlyOut can start at
 * any point and arcs the ball away from wherever it is, and OnFlyOutFinished then hides it. Each
 * stage first destroys the running iTween component so only one tween drives the object; PauseFly
 * and ResumeFly act on that tween when one exists.
 */
using UnityEngine;
using Quaterex.ProjectM.Config;
public class BossWaveSkillBallItem : MonoBehaviour
{
    [AutoBind("SpriteBall")]
    public UISprite spriteSkillBall;

    /// <summary>
    /// Length in seconds of each of the three flights, passed to iTween as its time.
    /// </summary>
    public float flyInDuration;
    public float flyToLeftDuration;
    public float flyOutDuration;

    /// <summary>
    /// Number of straight pieces in the leftward run; its path gets this many points plus one.
    /// </summary>
    public int flyToLeftSegmentsCount = 10;
    /// <summary>
    /// Vertical offset added to every odd-indexed point of the leftward run, which makes the
    /// zig-zag.
    /// </summary>
    public float shiftingDistance = -15.0f;

    /// <summary>
    /// Control point and end point of the fly-out arc, as offsets from where the ball is when
    /// FlyOut is called.
    /// </summary>
    public float flyOutCtrlPtOffsetX = -20.0f;
    public float flyOutCtrlPtOffsetY = -100.0f;
    public float flyOutEndPtOffsetX = 200.0f;
    public float flyOutEndPtOffsetY = 200.0f;

    public void ResetToBeginning()
    {
        NGUITools.SetActive(this.gameObject, true);
        this.gameObject.transform.localPosition = new Vector3(642.0f, 374.0f);

        Object.Destroy(this.gameObject.GetComponent<iTween>());

        Vector3[] path = new Vector3[3];
        path[0] = new Vector3(642.0f, 374.0f);
        path[1] = new Vector3(311.0f, 100.0f);
        path[2] = new Vector3(100.0f, 274.0f);
        // movetopath false skips iTween's lead-in curve to the path start, which the ball does not
        // need because it was just placed on path[0]. The oncomplete name is looked up on
        // oncompletetarget, so OnFlyInFinished must keep this name.
        iTween.MoveTo(this.gameObject, iTween.Hash("time", flyInDuration, "path", path,
                                                                         "islocal", true,
                                                                         "ignoretimescale", true,
                                                                         "movetopath", false,
                                                                         "easetype", iTween.EaseType.linear,
                                                                         "oncomplete", "OnFlyInFinished",
                                                                         "oncompletetarget", this.gameObject));
    }

    public void PauseFly()
    {
        if (this.gameObject.GetComponent<iTween>() != null)
        {
            iTween.Pause(this.gameObject);
        }
    }

    public void ResumeFly()
    {
        if (this.gameObject.GetComponent<iTween>() != null)
        {
            iTween.Resume(this.gameObject);
        }
    }

    public void OnFlyInFinished()
    {
        Object.Destroy(this.gameObject.GetComponent<iTween>());

        // With the default 10 segments, dx is -424 and each section -42.4, so the inner points run
        // at x 57.6, 15.2 and so on down to -281.6. Odd-indexed points sit at y 259 (274 plus the
        // default -15) and even-indexed points at y 274.
        Vector3[] path = new Vector3[flyToLeftSegmentsCount + 1];
        path[0] = new Vector3(100.0f, 274.0f);
        path[flyToLeftSegmentsCount] = new Vector3(-324.0f, 274.0f);
        float dx = path[flyToLeftSegmentsCount].x - path[0].x;
        float sectionWidth = dx / flyToLeftSegmentsCount;

        for (int i = 1; i < flyToLeftSegmentsCount; ++i)
        {
            path[i] = new Vector3(path[0].x + i * sectionWidth, path[0].y + shiftingDistance * (i % 2));
        }
        // Has no oncomplete, so the ball stays at the left end until FlyOut or ResetToBeginning
        // moves it.
        iTween.MoveTo(this.gameObject, iTween.Hash("time", flyToLeftDuration, "path", path,
                                                                         "islocal", true,
                                                                         "ignoretimescale", true,
                                                                         "movetopath", false,
                                                                         "easetype", iTween.EaseType.linear));
    }

    /// <summary>
    /// With the default offsets and a ball at (100, 274), the arc bends through (80, 174) and ends
    /// at (300, 474).
    /// </summary>
    public void FlyOut()
    {
        iTween itween = this.gameObject.GetComponent<iTween>();
        if (itween != null)
        {
            Object.Destroy(itween);
        }

        Vector3[] path = new Vector3[3];
        path[0] = this.gameObject.transform.localPosition;
        path[1] = new Vector3(path[0].x + flyOutCtrlPtOffsetX, path[0].y + flyOutCtrlPtOffsetY);
        path[2] = new Vector3(path[0].x + flyOutEndPtOffsetX, path[0].y + flyOutEndPtOffsetY);
        iTween.MoveTo(this.gameObject, iTween.Hash("time", flyOutDuration, "path", path,
                                                                         "islocal", true,
                                                                         "ignoretimescale", true,
                                                                         "movetopath", false,
                                                                         "easetype", iTween.EaseType.linear,
                                                                         "oncomplete", "OnFlyOutFinished",
                                                                         "oncompletetarget", this.gameObject));
    }

    public void OnFlyOutFinished()
    {
        Object.Destroy(this.gameObject.GetComponent<iTween>());
        // Hidden through NGUITools.SetActive; ResetToBeginning turns it back on the same way.
        NGUITools.SetActive(this.gameObject, false);
    }

    /// <summary>
    /// Changes only the sprite name; the atlas already set on the ball stays the same.
    /// </summary>
    public void ChangeColor(ProfessionType _type)
    {
        spriteSkillBall.spriteName = ClientDefine.GetSkillIconWithProfessionType(_type);
    }

    void Start()
    {
    }

    void Update()
    {
    }
}
