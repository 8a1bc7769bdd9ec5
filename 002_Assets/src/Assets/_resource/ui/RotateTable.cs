/*
 * Spinning table driven by touch or mouse. In STOP, a press inside the input rect starts
 * HAND_HOLDING, where each frame's drag becomes a rotation around the table's screen centre and is
 * fed to a FlickSpeed window. On release, a fast enough flick starts ROTATING. Without isCurveLerp
 * this is a free spin that slows until its speed changes sign. With isCurveLerp it is a
 * curve-timed spin planned to land on getWantedDestination. Start and end events pass the table's
 * yaw, and updatePoint drives the sparks and the pointer tilt. The owner must call the public
 * update each frame.
 */
using UnityEngine;
using System.Collections;

public class RotateTable : MonoBehaviour
{

    public ParticleSystem particleSpark;

    public RotateEndEvent rotateEndEvent;

    public RotateEndEvent rotateStartEvent;

    //角速度
    public float speed;

    public float accelerate;

    public State state;


    public Vector2 sceenCenter;

    public Vector2 preTouchPos;

    public Transform point;

    public Transform tableHolder;

    public float timeFlag;

    public float totalAngleRotate;

    public AnimationCurve curveSpeedTime;

    public AnimationCurve curveTimeAngle;
    private MyCurve mCurveTimeAngle;

    /// <summary>
    /// maxTotalAngle and maxTotalTime scale the normalized curves: curve values are fractions of
    /// 3894.6 degrees, and curve times are fractions of 7.99 s.
    /// </summary>
    private float maxTotalAngle = 3894.6f;

    private float maxTotalTime = 7.99f;

    private float maxSpeed = 2000f;

    private float currentMaxSpeed = 1000f;

    private float currentMinSpeed = 500f;

    private Rect relInputRect;

    /// <summary>
    /// Converted to pixels in Start: full width and the lower 87.5% of the height, since screen y
    /// grows upward from the bottom.
    /// </summary>
    private Rect relativeInputRect = new Rect(0, 0, 1f, 0.875f);

    public bool isCurveLerp;
    public float startAngle;
    public float lerpTotalTime;
    public float lerpTotalAngle;

    /// <summary>
    /// Either +1 or -1: the direction of the last drag step or of the released flick, used by the
    /// curve spin and the pointer tilt.
    /// </summary>
    private int sign;

    private float targetPointAngle;

    public float destinationAngle;

    private float preAngle;

    /// <summary>
    /// Averages the drag over roughly the last 0.2 s, with at most 31 samples live.
    /// </summary>
    private FlickSpeed flickSpeedQueue = new FlickSpeed(32, 0.2f);
    private float relativeRadius_Height = 0.3f;
    private float radius;
    private float squareRadius;
    private float cicleLength;

    void Start()
    {
        mCurveTimeAngle = new MyCurve(curveTimeAngle, 480, true);

        relInputRect = new Rect(
        relativeInputRect.x * Screen.width,
        relativeInputRect.y * Screen.height,
        relativeInputRect.width * Screen.width,
        relativeInputRect.height * Screen.height
        );
        // Drags farther than this from the screen centre are measured as arc length. At 1080 px
        // high the radius is 324 px and the circumference about 2036 px.
        radius = this.relativeRadius_Height * Screen.height;
        squareRadius = radius * radius;
        cicleLength = 2f * Mathf.PI * radius;
    }

    void OnEnable()
    {
        this.fixedTransform();
    }

    void fixedTransform ()
    {
        // Places the table one unit in front of the camera, turned by Euler (90, 180, 0) relative
        // to it. It then records where the holder lands on screen as the centre for drag angles.
        Vector3 relativePosition = Vector3.forward;
        Vector3 relativeRotation = new Vector3(90f, 180f, 0f);
        Quaternion q = Quaternion.Euler(relativeRotation);
        Vector3 pos = Camera.main.transform.TransformPoint(relativePosition);
        Quaternion rot = Camera.main.transform.rotation * q;
        this.transform.position = pos;
        this.transform.rotation = rot;

        sceenCenter = Camera.main.WorldToScreenPoint(this.tableHolder.position);
    }

    public void setEnabled(bool isEnable)
    {
        this.enabled = isEnable;
        if (!this.enabled)
        {
            // Sparks are stopped here because update returns before updatePoint while disabled.
            particleSpark.Stop();
        }
    }

    public void update()
    {
        if (!this.enabled)
        {
            return;
        }
        if (this.state == State.ROTATING)
        {
            if (this.isCurveLerp)
            {
                // timeFlag counts down from lerpTotalTime. The curve value at timeFlag /
                // maxTotalTime, times maxTotalAngle and sign, is taken off the planned end angle.
                this.timeFlag -= Time.deltaTime;
                if (this.timeFlag < 0f)
                {
                    this.timeFlag = 0f;
                    // On expiry the table snaps to exactly startAngle + lerpTotalAngle, so the
                    // chosen destination is hit whatever the last curve value was.
                    this.tableHolder.localEulerAngles = new Vector3(
                        0f,
                        this.lerpTotalAngle + this.startAngle,
                        0f);
                    this.setState(State.STOP);
                    if (this.rotateEndEvent != null)
                    {
                        rotateEndEvent(this.tableHolder.localEulerAngles.y);
                    }
                }
                else
                {
                    float value = this.mCurveTimeAngle.evaluate(this.timeFlag / this.maxTotalTime) ;
                    value = Mathf.Clamp01(value) ;
                    float wanted = value * this.maxTotalAngle;
                    wanted *= this.sign;
                    this.tableHolder.localEulerAngles = new Vector3(0f, this.lerpTotalAngle - wanted + this.startAngle, 0f);
                    // Pitch runs from 0.3 at a curve value of 0 to 1.3 at 1.
                    MonoInstance<AudioController>.instance.audioRotateTable.pitch = value + 0.3f ;
                }
            }
            else
            {
                float preSpeed = this.speed;
                // Above 100 deg/s the deceleration is half the speed: at 1000 deg/s and 0.02 s
                // frames, speed drops to 990. At or below 100 it is a constant 50 deg/s² against
                // the motion, so 80 deg/s reaches zero in 1.6 s.
                if (Mathf.Abs(this.speed) > 100f)
                {
                    this.accelerate = -this.speed * 0.5f;
                }
                else
                {
                    this.accelerate = -(this.speed / Mathf.Abs(this.speed)) * 50f;
                }
                this.speed += this.accelerate * Time.deltaTime;
                // The spin ends on the frame where the speed changes sign, and that frame's motion
                // is not applied.
                if (preSpeed * this.speed < 0f)
                {
                    this.setState(State.STOP);
                    if (this.rotateEndEvent != null)
                    {
                        rotateEndEvent(this.tableHolder.localEulerAngles.y);
                    }
                }
                else
                {
                    this.tableHolder.localEulerAngles += Vector3.up * this.speed * Time.deltaTime;
                    this.totalAngleRotate += this.speed * Time.deltaTime;
                    this.timeFlag += Time.deltaTime;
                }

            }
        }
        else if (this.state == State.HAND_HOLDING)
        {
            bool isMouseTouchDetected = false;
            bool isMouseButtonUp = false;
            Vector2 touchPos = Vector2.zero;
            // On Android only the first touch counts, and lifting it ends the hold. Elsewhere the
            // mouse is always read, so the hold lasts until the button goes up.
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount > 0)
                {
                    isMouseTouchDetected = true;
                    Touch touch = Input.GetTouch(0);
                    touchPos = touch.position;
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        isMouseButtonUp = true;
                    }
                }
            }
            else
            {
                isMouseTouchDetected = true;
                touchPos = Input.mousePosition;
                if (Input.GetMouseButtonUp(0))
                {
                    isMouseButtonUp = true;
                }
            }

            // Reached only on Android when no touch remains; the hold ends without a flick.
            if (!isMouseTouchDetected)
            {
                this.setState(State.STOP);
                this.updatePoint();
                return;
            }

            //angle
            Vector2 v1 = this.preTouchPos - this.sceenCenter;
            Vector2 v2 = touchPos - this.sceenCenter;
            float angle = 0f;
            // Outside the radius the move length counts as arc length, so 100 px on a 2036 px
            // circumference is about 17.7 degrees. The sign comes from MathHelper's side test of
            // the move against the direction to the centre.
            if (v2.sqrMagnitude > this.squareRadius)
            {
                Vector2 v3 = touchPos - this.preTouchPos;
                Vector2 v4 = this.sceenCenter - this.preTouchPos;
                int tSign = 1;
                if (MathHelper.isDirectionAtDirecitonRight(v4, v3))
                {
                    tSign = -1;
                }
                angle = v3.magnitude / this.cicleLength * 360f * tSign;
            }
            else
            {
                // Near the centre, the angle between the two centre-relative vectors is used,
                // capped at 45 degrees per frame and signed by the side test.
                if (v1 == v2)
                {
                    angle = 0f;
                }
                else
                {
                    angle = Vector2.Angle(v1, v2);
                }
                if (angle > 45f)
                {
                    angle = 45f;
                }
                if (!MathHelper.isDirectionAtDirecitonRight(v1, v2))
                {
                    angle *= -1;
                }
            }

            this.preTouchPos = touchPos;

            // A zero angle counts as -1.
            this.sign = angle > 0f ? 1 : -1;

            this.tableHolder.localEulerAngles += Vector3.up * angle;
            this.timeFlag += Time.deltaTime;

            // Each sample is a frame's angle and duration, so getSpeed returns degrees per second.
            this.flickSpeedQueue.update(angle, Time.deltaTime);

            if (isMouseButtonUp)
            {
                this.speed = this.flickSpeedQueue.getSpeed();
                if (GameController.isLog)
                {
                    Debug.Log("sumspeed" + this.speed);
                }
                // Flicks under 500 deg/s simply stop; faster ones are clamped to ±1000.
                if (Mathf.Abs(this.speed) < currentMinSpeed)
                {
                    this.setState(State.STOP);
                }
                else
                {
                    this.speed = Mathf.Clamp(this.speed, -currentMaxSpeed, this.currentMaxSpeed);


                    this.sign = speed > 0 ? 1 : -1;

                    this.totalAngleRotate = 0f;
                    this.timeFlag = 0f;

                    if (this.isCurveLerp)
                    {
                        this.startAngle = this.tableHolder.localEulerAngles.y;
                        // First estimate: duration from the speed curve, then the angle from the
                        // time-angle curve at that duration.
                        this.lerpTotalTime = this.getTotalTimeByV0(this.speed);
                        this.lerpTotalAngle = this.mCurveTimeAngle.evaluate(this.lerpTotalTime / this.maxTotalTime) * this.maxTotalAngle;
                        this.lerpTotalAngle *= this.sign;

                        // Adding destination minus the current end angle makes the spin land on
                        // destinationAngle. With start 10 and total 1500, the end is 1510 % 360 =
                        // 70, so a destination of 126 adds 56, giving 1556.
                        float currentDestinationAngle = (this.lerpTotalAngle + this.startAngle) % 360;
                        this.destinationAngle = this.getWantedDestination();
                        if (currentDestinationAngle < 0f)
                        {
                            currentDestinationAngle += 360f;
                        }
                        float delta = this.destinationAngle - currentDestinationAngle;
                        this.lerpTotalAngle += delta;
                        // Totals under 360 get two extra turns, and under 720 one extra turn, in
                        // the spin direction; whole turns leave the landing angle unchanged.
                        if (Mathf.Abs(this.lerpTotalAngle) < 360)
                        {
                            this.lerpTotalAngle += sign * 720;
                        }
                        else if (Mathf.Abs(this.lerpTotalAngle) < 720)
                        {
                            this.lerpTotalAngle += this.sign * 360;
                        }

                        if (GameController.isLog)
                        {
                            Debug.Log("wantedAngle:" + this.destinationAngle);
                        }

                        // The duration is recomputed by passing the adjusted angle's fraction of
                        // maxTotalAngle to MyCurve's getFirstTimeByValue and scaling by
                        // maxTotalTime. The countdown starts there.
                        this.lerpTotalTime = this.mCurveTimeAngle.getFirstTimeByValue(Mathf.Abs(this.lerpTotalAngle / this.maxTotalAngle)) * this.maxTotalTime;
                        this.lerpTotalTime = Mathf.Abs(this.lerpTotalTime);
                        this.timeFlag = this.lerpTotalTime;

                    }

                    this.setState(State.ROTATING);
                    if (this.rotateStartEvent != null)
                    {
                        rotateStartEvent(this.tableHolder.localEulerAngles.y);
                    }
                }
            }
        }
        else if (this.state == State.STOP)
        {
            // input manager
            bool isMouseTouchDetected = false;
            Vector2 touchPos = Vector2.zero;
            if (Application.platform == RuntimePlatform.Android)
            {
                if (Input.touchCount > 0)
                {
                    Touch touch = Input.GetTouch(0);
                    if (touch.phase == TouchPhase.Began)
                    {
                        isMouseTouchDetected = true;
                        touchPos = touch.position;
                    }
                }
            }
            else
            {
                if (Input.GetMouseButtonDown(0))
                {
                    isMouseTouchDetected = true;
                    touchPos = Input.mousePosition;
                }
            }

            if (isMouseTouchDetected && this.isInInputRect(touchPos))
            {
                // Seeding preTouchPos with the press point makes the first hold frame measure
                // motion from it.
                this.preTouchPos = touchPos;
                this.flickSpeedQueue.reset();
                this.timeFlag = 0f;
                this.setState(State.HAND_HOLDING);
            }
        }

        this.updatePoint();
    }

    private void updatePoint()
    {
        bool isRotating = false;
        if (this.state == State.HAND_HOLDING)
        {
            if (Mathf.Abs(this.flickSpeedQueue.getSpeed()) > 100f)
            {
                isRotating = true;
            }
        }
        else if (this.state == State.ROTATING)
        {
            // While rotating, spark speed comes from the frame-to-frame change of the yaw.
            float deltaAngle = this.tableHolder.localEulerAngles.y - this.preAngle;
            this.preAngle = this.tableHolder.localEulerAngles.y;
            if (Mathf.Abs(deltaAngle / Time.deltaTime) > 100f)
            {
                isRotating = true;
            }
        }
        else if (this.state == State.STOP)
        {
            isRotating = false;
        }

        if (isRotating)
        {
            if (!this.particleSpark.isPlaying)
            {
                this.particleSpark.time = 0f;
                this.particleSpark.Play();
            }
        }
        else
        {
            if (this.particleSpark.isPlaying)
            {
                this.particleSpark.Stop();
            }
        }

        if (this.state == State.STOP)
        {
            return;
        }
        // Pointer tilt: take the yaw within its 9-degree slot and fold it to the distance d from
        // the nearest multiple of 9 (0 to 4.5). Then 2d - 4.5, floored at 0, is mapped onto 0..1.
        // So yaw 13.5 gives the full 12 degrees, and yaw 11 (d = 2) gives none.
        float tempAngle = this.tableHolder.localEulerAngles.y % 9;
        if (tempAngle < 0)
        {
            tempAngle += 9;
        }
        if (tempAngle > 180f / 40f)
        {
            tempAngle = 9f - tempAngle;
        }
        tempAngle = tempAngle * 2;
        tempAngle -= 180f / 40f;
        if (tempAngle < 0f)
        {
            tempAngle = 0;
        }
        float ratio = tempAngle / (180f / 40f);
        ratio = Mathf.Clamp(ratio, -1, 1f);
        // The tilt's sign follows the spin direction and is negative for a positive sign.
        if (this.sign > 0)
        {
            ratio = -ratio;
        }
        this.point.localEulerAngles = new Vector3(0f, 12f * ratio, 0f);
    }

    private void setState(State newState)
    {
        this.state = newState;
    }

    private float getTotalAngleByV0(float v)
    {
        float absV = Mathf.Abs(v);
        // Linear above 100 and signed like v: v = 500 gives 1.997 × 400 + 100 = 898.8 degrees.
        return v / absV * (1.997f * (absV - 100f) + 100f);
    }

    private float getTotalTimeByV0(float v)
    {
        float absV = Mathf.Abs(v);
        // Speed is read as a fraction of maxSpeed 2000, so flicks clamped to 1000 use only the
        // first half of curveSpeedTime.
        float ratio = absV / this.maxSpeed;
        return this.curveSpeedTime.Evaluate(ratio) * this.maxTotalTime;
    }

    private bool isInInputRect(Vector2 touchPos)
    {
        return this.relInputRect.Contains(touchPos);
    }

    protected virtual float getWantedDestination()
    {
        // The int Range excludes 40, so destinations are 0, 9, ... 351, exactly where the pointer
        // tilt is zero.
        return UnityEngine.Random.Range(0, 40) * 9;
    }

    public void setAngle(float angle)
    {
        this.tableHolder.localEulerAngles = new Vector3(0f, angle, 0f);
    }

    public enum State
    {
        STOP,
        HAND_HOLDING,
        ROTATING,
    }

    /// <summary>
    /// Used for both the start and end events, carrying the table's local yaw.
    /// </summary>
    public delegate void RotateEndEvent(float angle);

}




/// <summary>
/// Ring buffer of (move, time) samples with running sums over the live span from tailIndex up to
/// headIndex. getSpeed divides those sums.
/// </summary>
public class FlickSpeed
{

    private float[] deltaMoves;
    private float[] deltaTimes;
    /// <summary>
    /// Replaced by the constructor, which also sizes both arrays.
    /// </summary>
    private int length = 32;

    private int headIndex = 0;
    private int tailIndex = 0;

    private float preAllMoves = 0f;
    private float preAllTimes = 0f;

    //relative input before smoothTime
    private float smoothTime = 1f;

    public FlickSpeed(int _length, float _smoothTime)
    {
        this.length = _length;
        this.deltaMoves = new float[this.length];
        this.deltaTimes = new float[this.length];
        this.smoothTime = _smoothTime;
    }

    public void reset()
    {
        this.headIndex = 0;
        this.tailIndex = 0;
        for (int i = 0; i < this.length; i++)
        {
            this.deltaMoves[i] = 0f;
            this.deltaTimes[i] = 0f;
        }

        this.preAllMoves = 0f;
        this.preAllTimes = 0f;

    }

    private int nextIndex(int index)
    {
        return (index + 1) % this.length;
    }

    private int lastIndex(int index)
    {
        return (index - 1 + this.length) % this.length;
    }

    private int getBufferLength()
    {
        // Counts samples from tail to head modulo length; an empty buffer logs an error and counts
        // as 1.
        int bufferLength = this.headIndex - this.tailIndex;
        if (this.tailIndex > this.headIndex)
        {
            bufferLength = this.headIndex + this.length - this.tailIndex;
        }
        if (bufferLength < 1)
        {
            Debug.LogError("error calc in value smooth Queue Buffer");
            bufferLength = 1;
        }
        return bufferLength;
    }



    public void update(float deltaMove, float deltaTime)
    {
        this.preAllMoves += deltaMove;
        this.preAllTimes += deltaTime;

        this.deltaMoves[this.headIndex] = deltaMove;
        this.deltaTimes[this.headIndex] = deltaTime;

        this.headIndex = this.nextIndex(this.headIndex);
        // When head catches tail the oldest sample is dropped, so at most length - 1 samples are
        // live.
        if (this.headIndex == this.tailIndex)
        {
            this.preAllMoves -= this.deltaMoves[this.tailIndex];
            this.preAllTimes -= this.deltaTimes[this.tailIndex];
            this.tailIndex = this.nextIndex(this.tailIndex);
        }

        // Drops old samples while their total time exceeds smoothTime, but never the newest one.
        // At 60 fps with 0.2 s, about 12 samples remain.
        while (this.preAllTimes > this.smoothTime)
        {
            int newTailIndex = this.nextIndex(this.tailIndex);
            if (newTailIndex == this.headIndex)
            {
                break;
            }
            this.preAllTimes -= this.deltaTimes[this.tailIndex];
            this.preAllMoves -= this.deltaMoves[this.tailIndex];
            this.tailIndex = newTailIndex;
        }

    }

    public float getSpeed()
    {
        // With no time recorded, as right after reset, the speed is 0.
        if (this.preAllTimes < 0.00001f)
        {
            return 0f;
        }

        return this.preAllMoves / this.preAllTimes;
    }
}
