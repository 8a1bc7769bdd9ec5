/*
 * Drives the highway car every frame. Update turns tilt, on-screen buttons or the horizontal axis
 * into a steering factor and smooths it through steerFactorQueue. steering maps that factor
 * through a shared curve into a yaw and sideways motion of carRoot, while updateSpeed advances the
 * static speed. A StateMachine of singleton states runs first in each Update and plays the catch,
 * shake, die and arrive behaviour that onCatch, onShake, OnTriggerEnter and onArrive switch to.
 * getRandomHang fills at most two slots per side with hanging zombies, whose summed shake power,
 * divided by weight, decides how the car reacts to onShake. reset depends on the health and boost
 * values that Start captures.
 */
using UnityEngine;

public class H_Car : MonoInstance<H_Car>
{
    #region field
    public const float MAX_RAISE_SPEED = 180f;
    /// <summary>
    /// Curved steering factor beyond which, on either side, steering plays the brake sound.
    /// </summary>
    private const float CAR_BRAKE_INPUT_FACTOR = 0.8f;
    #endregion field
    #region reference
    public StateMachine<H_Car> stateMachine;
    public H_CarAnimation animCtrl;
    #endregion reference
    #region property
    /// <summary>
    /// Static, so the states can read the speed without a reference to the car; H_CarStateNormal
    /// uses it to keep the engine sound playing.
    /// </summary>
    public static float speed;
    /// <summary>
    /// Part of speed along carRoot's facing in world z, recomputed by each steering call.
    /// </summary>
    public static float speed_Z;
    public float normalSpeed;
    public float normalTurnAngle;
    public float minTurnAngle;
    public float turnAngle;
    public Regulator timeRegulator = new Regulator(1f);
    private float wheelFactor;
    /// <summary>
    /// setNormalSpeed raises maxSpeed above this ceiling when normalSpeed comes within 5 of it.
    /// </summary>
    private float oringinMaxSpeed = 70;
    private float maxSpeed = 70;
    /// <summary>
    /// Multiplies every speed passed to setNormalSpeed.
    /// </summary>
    public float speedFactor = 1;
    /// <summary>
    /// Units per second added while boosting; updateSpeed also uses a tenth of it for the slow
    /// climb up to normalSpeed.
    /// </summary>
    private float acceleration = 200;
    /// <summary>
    /// Units per second removed while speed is above normalSpeed after it has first been reached.
    /// </summary>
    private float deceleration = 20;
    public Transform[] forwardWheels;
    public Transform[] backWheels;
    public Renderer carBody;
    /// <summary>
    /// Half-width in world x past which outward steering is blocked; Awake sets it to 7.
    /// </summary>
    public float roadSide;
    /// <summary>
    /// Half extents, in carBody's local x and z, of the rectangle that isPosInCar tests.
    /// </summary>
    public Vector2 rectSizeForZombie;
    public H_WheelSpring[] rightWheelSprings;
    public H_WheelSpring[] leftWheelSprings;
    public float shakePivotOffset;
    public Transform carHolder;
    public Transform shakeHelper;
    public Transform carRoot;
    public Transform carSpring;
    private float xMoveFactor = 1f;
    public float angleSpeed;
    public bool isLeftRaise;
    public float shakePower;
    public bool isCollisioning;
    /// <summary>
    /// Written by calcCollisionType and read by the switch in OnTriggerEnter.
    /// </summary>
    public CarCollsionType collisionType;
    public bool hasDie;
    public bool hasCollsion;
    public bool hasArrived;
    public bool hasSpeedUpToNormal;
    public H_RoadBlock blockCollsionCar;
    public float[] raiseSpeedList = new float[] { 0, 50, 90, 130 };
    public float[] raiseAccelebrateAngleList = new float[] { 0, 2, 5, 5 };
    /// <summary>
    /// Health captured in Start; it is the cap for addHealth and the value that reset restores.
    /// </summary>
    private int originHealthCollsion;
    public int healthCollision = 2;
    public int property_damage;
    public float property_weight = 1f;
    public bool isHighSpeed;
    public float timeFlagHighSpeed;
    /// <summary>
    /// Most boosts the car can hold; addSpeedUp caps currentSpeedUp at this value.
    /// </summary>
    public int property_speedUpAmounts = 0;
    public int currentSpeedUp;
    public bool isLeftBtDown;
    public bool isRightBtDown;
    /// <summary>
    /// Set to 1 after a right brake sound and to -1 after a left one, so each side sounds once
    /// until the factor crosses to the other side; startDrive sets it back to 0.
    /// </summary>
    public int carBrakeFlag;
    /// <summary>
    /// Hang slot i of a side holds the zombie at index i of the matching zombie array.
    /// </summary>
    public Transform[] leftHangs = new Transform[2];
    public Transform[] rightHangs = new Transform[2];
    public H_Zombie[] leftZombies = new H_Zombie[2];
    public H_Zombie[] rightZombies = new H_Zombie[2];
    public ParticleSystem[] trailGasList;
    #endregion property
    #region logic
    public bool isUpdateShakeTurn = true;

    /// <summary>
    /// 用于平滑过度方向
    /// </summary>
    public FloatQueue steerFactorQueue = new FloatQueue(256, 0.5f);
    /// <summary>
    /// Set by Update when abs(x) is greater than roadSide; steering reads it to stop outward x
    /// motion.
    /// </summary>
    private bool isOut;
    /// <summary>
    /// Steering value in button mode; it ramps while a button is held and becomes the queue's
    /// smoothValue.
    /// </summary>
    private float currentSteerFactor;
    private float currentRealSteerFactor;
    /// <summary>
    /// Ramp rate for currentSteerFactor in button mode; it eases toward 1.8 while a button is held.
    /// </summary>
    private float factorSpeed;
    /// <summary>
    /// Latch so the camera's deltaFactor is zeroed only once per entry past the right edge; cleared
    /// on the road.
    /// </summary>
    private bool hasEnterRightOut;
    private bool hasEnterLeftOut;
    #endregion logic
    #region method
    /// <summary>
    /// Creates the state machine before Start and reset use it, and turns the exhaust particles off
    /// on low quality or starts them otherwise.
    /// </summary>
    void Awake()
    {
        base.Awake();

        stateMachine = new StateMachine<H_Car>(this);

        if (GameQuality.qualityLevel == QualityLevel.LOW)
        {
            for (int i = 0; i < this.trailGasList.Length; i++)
            {
                this.trailGasList[i].gameObject.active = false;
            }
        }
        else
        {
            for (int i = 0; i < this.trailGasList.Length; i++)
            {
                this.trailGasList[i].Play();
            }
        }

        roadSide = 7f;
    }

    /// <summary>
    /// Button control gets a longer smoothing time (0.7) than tilt (0.5).
    /// </summary>
    public void refreshCtrl()
    {
        if (GameData.isHighwayButtonCtrl)
        {
            steerFactorQueue.setSmoothTime(0.7f);
        }
        else
        {
            steerFactorQueue.setSmoothTime(0.5f);
        }
    }

    // Use this for initialization
    void Start()
    {
        //if isPropertyGetFromDataStore is true,initialize property from datastore
        if (GameController.isPropertyGetFromDataStore)
        {
            // Takes the level row for the current car type and derives health, weight, boost count
            // and damage from it, replacing the inspector values.
            int[] carLevels = MathHelper.get2DArrayLine(GameController.carLevelList, GameController.carType);
            CarProperty cp = PropertyData.getAllCarProperty(GameController.carType, carLevels);
            this.healthCollision = cp.H_health;
            this.property_weight = cp.H_weight;
            this.property_speedUpAmounts = cp.speedUpAmounts;
            this.property_damage = cp.H_damage;
        }
        // Captured after the optional data-store overwrite, so reset and addHealth use that
        // health.
        this.originHealthCollsion = this.healthCollision;

        this.currentSpeedUp = this.property_speedUpAmounts;
        this.turnAngle = this.normalTurnAngle;

        H_UIPlaying.instance.refreshSpeedUpAmounts(currentSpeedUp, property_speedUpAmounts);

        refreshCtrl();
    }

    public void addSpeedUp(int count)
    {
        this.currentSpeedUp += count;
        if (this.currentSpeedUp > this.property_speedUpAmounts)
        {
            this.currentSpeedUp = this.property_speedUpAmounts;
        }
        H_UIPlaying.instance.refreshSpeedUpAmounts(currentSpeedUp, property_speedUpAmounts);
    }

    /// <summary>
    /// A boost is refused while one is running, after death or after arrival.
    /// </summary>
    public bool canSpeedUp()
    {
        return !(isHighSpeed || hasDie || hasArrived);
    }

    /// <summary>
    /// HighSpeed button ClickHandler
    /// </summary>
    public void speedUp()
    {
        if (!canSpeedUp())
        {
            return;
        }

        MonoInstance<AudioController>.instance.play(AudioType.CAR_SPEED_UP);
        currentSpeedUp--;
        H_UIPlaying.instance.refreshSpeedUpAmounts(currentSpeedUp, property_speedUpAmounts);
        // Update keeps isHighSpeed for just over one second from here and calls updateSpeed(true)
        // meanwhile.
        timeFlagHighSpeed = 0;
        isHighSpeed = true;
        // Hanging zombies on both sides are thrown off as a boost throw.
        throwZombies(leftZombies, true);
        throwZombies(rightZombies, true);
        Camera.main.animation.Play("H_camera_acc");

        MonoInstance<H_TaskSystem>.instance.onUseSpeedUp();
    }

    /// <summary>
    /// Clearing hasSpeedUpToNormal makes updateSpeed start its slow climb back to normalSpeed.
    /// </summary>
    public void setSpeedZero()
    {
        speed = speed_Z = 0;
        hasSpeedUpToNormal = false;
        MonoInstance<AudioController>.instance.stop(AudioType.CAR_ENGINE);
    }

    public void resetCarTransform()
    {
        carRoot.position = Vector3.zero;
        carRoot.rotation = Quaternion.identity;
        carSpring.localRotation = Quaternion.identity;
        transform.localRotation = Quaternion.identity;
        shakeHelper.localRotation = Quaternion.identity;
    }

    /// <summary>
    /// Restores per-run state: normal state, flags, health, speed, transforms, steering, boosts and
    /// hanging zombies, then refreshes the UI.
    /// </summary>
    public void reset()
    {
        stateMachine.initState(H_CarStateNormal.getInstance());
        this.hasDie = false;
        this.hasArrived = false;
        this.hasCollsion = false;
        this.isCollisioning = false;
        this.healthCollision = this.originHealthCollsion;
        this.setSpeedZero();
        this.resetCarTransform();
        this.steerFactorQueue.reset();
        turnAngle = normalTurnAngle;
        this.currentSpeedUp = this.property_speedUpAmounts;
        H_UIPlaying.instance.refreshSpeedUpAmounts(currentSpeedUp, property_speedUpAmounts);
        this.isHighSpeed = false;
        H_UIPlaying.instance.refreshHealthProgress(healthCollision,originHealthCollsion);

        // Cleared so the first block hit after reset is not ignored.
        this.preCollideCollider = null;
        this.recycleHangedZombies();
        this.blockCollsionCar = null;

        this.currentSteerFactor = 0;
        this.currentSteerFactor = 0;
        this.factorSpeed = 0;
    }

    /// <summary>
    /// Enabling the component lets Update run; the brake-sound latch starts neutral.
    /// </summary>
    public void startDrive()
    {
        this.carBrakeFlag = 0;
        enabled = true;
        stateMachine.initState(H_CarStateNormal.getInstance());
    }

    public bool hasDamaged()
    {
        return healthCollision < originHealthCollsion;
    }

    /// <summary>
    /// Example with speedFactor 1: newSpeed 60 gives normalSpeed 60, which is at most 65, so
    /// maxSpeed is 70; newSpeed 80 gives maxSpeed 85. In both cases maxSpeed ends at least 5 above
    /// normalSpeed, which keeps the divisor of angleScale in steering nonzero.
    /// </summary>
    public void setNormalSpeed(float newSpeed)
    {
        this.normalSpeed = newSpeed * this.speedFactor;
        if (this.normalSpeed > this.oringinMaxSpeed - 5)
        {
            this.maxSpeed = this.normalSpeed + 5;
        }
        else
        {
            this.maxSpeed = this.oringinMaxSpeed;
        }
        hasSpeedUpToNormal = false;
    }

    /// <summary>
    /// Health is capped at originHealthCollsion and the health bar is refreshed.
    /// </summary>
    public void addHealth(int health)
    {
        healthCollision += health;
        if (healthCollision > originHealthCollsion)
        {
            healthCollision = originHealthCollsion;
        }
        H_UIPlaying.instance.refreshHealthProgress(healthCollision, originHealthCollsion);
    }

    void Update()
    {
        float deltaTime = Time.deltaTime;
        // The state machine updates before the early returns below, so states still advance after
        // a collision, arrival or death.
        stateMachine.update(deltaTime);

        // While hasCollsion is set, no steering or speed update runs.
        if (hasCollsion)
        {
            return;
        }
        // After arrival the queue is fed 0, so the car eases back to straight, and steering keeps
        // moving it at the speed it had.
        if (hasArrived)
        {
            steerFactorQueue.update(0, deltaTime);
            steering(steerFactorQueue.smoothValue);
            return;
        }

        if (hasDie)
        {
            return;
        }

        float currentFactor = 0;
        if (Application.platform == RuntimePlatform.Android)
        {
            if (!GameData.isHighwayButtonCtrl)
            {
                // Tilt: a y acceleration of -0.5 maps to full right. For example, y = -0.25 gives
                // 0.5, and y = 0.7 gives -1.4, which is clamped to -1.
                float delta = -Input.acceleration.y / 0.5f;
                delta = Mathf.Clamp(delta, -1, 1);
                currentFactor = delta;
            }
            else
            {
                // With both buttons held, left sets -1 and right adds 1, so the factor is 0.
                if (isLeftBtDown)
                {
                    currentFactor = -1;
                }
                if (isRightBtDown)
                {
                    currentFactor += 1;
                }
            }
        }
        else
        {
            // The axis plus a right button could reach 2, hence the clamp below.
            currentFactor = Input.GetAxis("Horizontal");
            if (isLeftBtDown)
            {
                currentFactor = -1;
            }
            if (isRightBtDown)
            {
                currentFactor += 1;
            }

            currentFactor = Mathf.Clamp(currentFactor, -1f, 1f);
        }

        // Past an edge, only steering back toward the centre is kept; isOut also stops steering
        // from moving x outward.
        isOut = false;
        if (transform.position.x > roadSide && currentFactor > 0)
        {
            currentFactor = 0;
        }
        else if (transform.position.x < -roadSide && currentFactor < 0)
        {
            currentFactor = 0;
        }
        if (Mathf.Abs(transform.position.x) > roadSide)
        {
            isOut = true;
        }

        // Input is ignored while a side-collision animation plays on carSpring.
        if (!isCollisioning)
        {
            steerFactorQueue.update(currentFactor, deltaTime);
        }
        else if (!carSpring.animation.isPlaying)
        {
            // When that animation ends, carSpring's pose is moved into carRoot and carSpring is
            // zeroed. The queue's smoothed value is then rebuilt from the current yaw, so steering
            // resumes from that heading.
            isCollisioning = false;
            carRoot.position = carSpring.position;

            carSpring.localPosition = Vector3.zero;
            carRoot.eulerAngles = new Vector3(0, carSpring.eulerAngles.y, 0);
            carSpring.localRotation = Quaternion.identity;

            float axisAngle = MathHelper.getFixedAngle(carRoot.eulerAngles.y);
            // Example: a yaw of 10 with turnAngle 20 gives 0.5. It is mapped back through the same
            // curve that steering evaluates, so the next steering call reproduces this yaw.
            float _smoothValue = Mathf.Clamp(axisAngle / turnAngle, -1f, 1f);
            _smoothValue = MonoInstance<H_GameStateController>.instance.mCurveCarSteerFactor.getFirstTimeByValue(_smoothValue);
            steerFactorQueue.setSmoothVaule(_smoothValue);

            currentSteerFactor = _smoothValue;
        }

        wheelFactor = steerFactorQueue.smoothValue;
        // The boost lasts until timeFlagHighSpeed passes 1 second, and speed climbs at full
        // acceleration up to maxSpeed during it.
        if (isHighSpeed)
        {
            updateSpeed(true);
            timeFlagHighSpeed += deltaTime;
            if (timeFlagHighSpeed > 1)
            {
                isHighSpeed = false;
            }
        }
        else
        {
            updateSpeed(false);
        }
        if (Application.platform != RuntimePlatform.Android)
        {
            // W adds a second updateSpeed(true) call on top of this frame's call.
            if (Input.GetKey(KeyCode.W))
            {
                updateSpeed(true);
            }
        }

        // optimize button ctrl
        if (GameData.isHighwayButtonCtrl)
        {
            // Button mode bypasses the queue's smoothing: currentSteerFactor ramps while a button
            // is held, decays toward 0 otherwise, and is written into the queue's smoothValue
            // below.
            bool isOutCtrl = false;
            // Past an edge, holding the button that points further outward decays steering toward
            // straight at rate 4.
            if (isOut)
            {
                if(transform.position.x > 0 && isRightBtDown)
                {
                    isOutCtrl = true;
                }
                else if(transform.position.x < 0 && isLeftBtDown)
                {
                    isOutCtrl = true;
                }
            }
            if (isOutCtrl)
            {
                factorSpeed = Mathf.Lerp(factorSpeed, 0, deltaTime * 2);
                currentRealSteerFactor = Mathf.Lerp(currentRealSteerFactor, 0, deltaTime * 2);
                currentSteerFactor = Mathf.Lerp(currentSteerFactor, 0, deltaTime * 4);
                wheelFactor = Mathf.Lerp(wheelFactor, 0, deltaTime * 4);
                steerFactorQueue.realValue = 0;
            }
            else if (!isLeftBtDown && !isRightBtDown)
            {
                factorSpeed = Mathf.Lerp(factorSpeed, 0, deltaTime * 2);
                currentRealSteerFactor = Mathf.Lerp(currentRealSteerFactor, 0, deltaTime * 2);
                currentSteerFactor = Mathf.Lerp(currentSteerFactor, 0, deltaTime * 2);
                wheelFactor = 0;
                steerFactorQueue.realValue = 0;
            }
            else
            {
                // Example at 60 fps, holding from rest: factorSpeed becomes Lerp(0, 1.8, 0.083),
                // about 0.15, so currentSteerFactor moves by about 0.0025 in the first frame and
                // faster as factorSpeed grows.
                factorSpeed = Mathf.Lerp(factorSpeed, 1.8f, deltaTime * 5);
                if (isLeftBtDown)
                {
                    currentRealSteerFactor = Mathf.Lerp(currentRealSteerFactor, -1, deltaTime * 5);
                    currentSteerFactor -= deltaTime * factorSpeed;
                    wheelFactor -= deltaTime * factorSpeed;
                    steerFactorQueue.realValue = -1f;
                }
                if (isRightBtDown)
                {
                    currentRealSteerFactor = Mathf.Lerp(currentRealSteerFactor, 1, deltaTime * 5);
                    currentSteerFactor += deltaTime * factorSpeed;
                    wheelFactor += deltaTime * factorSpeed;
                    steerFactorQueue.realValue = 1f;
                }
            }

            // Replaces the ±1 set above with the ramped value, before clamping.
            steerFactorQueue.realValue = currentSteerFactor;

            currentSteerFactor = Mathf.Clamp(currentSteerFactor, -1, 1);
            wheelFactor = Mathf.Clamp(wheelFactor, -1, 1);
            steerFactorQueue.smoothValue = currentSteerFactor;
        }

        steering(steerFactorQueue.smoothValue);
        // States can pause the periodic zombie shake; H_CarStateNormal turns it back on when
        // entered.
        if (isUpdateShakeTurn)
        {
            updateShakeTurn(deltaTime);
        }
    }

    /// <summary>
    /// Turns a factor into motion: the curve is applied, the yaw limit shrinks as speed rises above
    /// normalSpeed, carRoot gets that yaw, the front wheels turn by wheelFactor, and carRoot slides
    /// in x by the sideways part of speed.
    /// </summary>
    public void steering(float factor)
    {
        #region brake sound
        factor = MonoInstance<H_GameStateController>.instance.mCurveCarSteerFactor.evaluate(factor);

        // Initially both sides sound; after a right sound only a left crossing sounds next, and
        // after a left sound only a right crossing.
        if(factor > CAR_BRAKE_INPUT_FACTOR)
        {
            if(carBrakeFlag <= 0)
            {
                MonoInstance<AudioController>.instance.play(AudioType.CAR_BRAKE);
                carBrakeFlag = 1;
            }
        }
        else if(factor< -CAR_BRAKE_INPUT_FACTOR && carBrakeFlag >= 0)
        {
            MonoInstance<AudioController>.instance.play(AudioType.CAR_BRAKE);
            carBrakeFlag = -1;
        }
        #endregion brake sound
        
        // Example: normalSpeed 60, maxSpeed 70 and speed 65 give 0.5, so turnAngle lies halfway
        // between normalTurnAngle and minTurnAngle; at or below normalSpeed the full
        // normalTurnAngle applies.
        float angleScale = (speed - normalSpeed) / (maxSpeed - normalSpeed);
        angleScale = Mathf.Clamp01(angleScale);

        turnAngle = Mathf.Lerp(normalTurnAngle, minTurnAngle, angleScale);

        float realTurnAngle = factor * turnAngle;

        carRoot.eulerAngles = new Vector3(carRoot.eulerAngles.x, realTurnAngle, carRoot.eulerAngles.z);

        for (int i = 0; i < forwardWheels.Length; i++)
        {
            // Wheels whose local yaw lies between 90 and 270 keep that half turn by adding 180 to
            // the steer angle.
            if (forwardWheels[i].localEulerAngles.y < 90 || forwardWheels[i].localEulerAngles.y > 270)
            {
                forwardWheels[i].localEulerAngles = new Vector3(forwardWheels[i].localEulerAngles.x, wheelFactor * turnAngle * 1, forwardWheels[i].localEulerAngles.z);
            }
            else
            {
                forwardWheels[i].localEulerAngles = new Vector3(forwardWheels[i].localEulerAngles.x, wheelFactor * turnAngle * 1 + 180, forwardWheels[i].localEulerAngles.z);
            }
        }

        Vector3 forward = carRoot.forward;
        speed_Z = speed * forward.z;
        // Example: speed 60 at a yaw of 10 gives about 10.4 units per second in x (60 × sin 10).
        float realSpeed_x = speed * forward.x * xMoveFactor;
        float new_x = carRoot.position.x + realSpeed_x * Time.deltaTime;

        if (isOut)
        {
            // Off the road, x changes only when the factor points back toward the centre (position
            // and factor of opposite sign). Otherwise x is held, and the camera's deltaFactor is
            // zeroed once for each side entered.
            if ((carRoot.position.x * factor) < 0)
            {
                carRoot.position = MathHelper.setX(carRoot.position, new_x);
            }
            else
            {
                if (carRoot.position.x > 0 && !hasEnterRightOut)
                {
                    hasEnterRightOut = true;
                    MonoInstance<H_CameraController>.instance.deltaFactor = 0;
                }
                if (carRoot.position.x < 0 && !hasEnterLeftOut)
                {
                    hasEnterLeftOut = true;
                    MonoInstance<H_CameraController>.instance.deltaFactor = 0;
                }
            }
        }
        else
        {
            hasEnterRightOut = false;
            hasEnterLeftOut = false;
            carRoot.position = MathHelper.setX(carRoot.position, new_x);
        }
    }

    /// <summary>
    /// Boosting adds 200 per second and clamps to maxSpeed once speed is above it. Without a boost,
    /// speed creeps up at 20 per second until it first reaches normalSpeed; after that it decays at
    /// deceleration and is snapped to normalSpeed once below it.
    /// </summary>
    public void updateSpeed(bool isSpeedUp)
    {
        // Latches once normalSpeed is reached; setSpeedZero and setNormalSpeed clear it.
        if (!hasSpeedUpToNormal)
        {
            if (speed >= normalSpeed)
            {
                hasSpeedUpToNormal = true;
            }
        }
        if (isSpeedUp)
        {
            if (speed > maxSpeed)
            {
                speed = maxSpeed;
            }
            else
            {
                speed += acceleration * Time.deltaTime;
            }
        }
        else
        {
            //if no input,subtract speed by no brake
            if (hasSpeedUpToNormal)
            {
                if (speed < normalSpeed)
                {
                    speed = normalSpeed;
                }
                else
                {
                    speed -= deceleration * Time.deltaTime;
                }
            }
            else
            {
                speed += 0.1f * acceleration * Time.deltaTime;
            }
        }

        // Wheels spin about their local x by speed × 100 degrees per second.
        for (int i = 0; i < forwardWheels.Length; i++)
        {
            forwardWheels[i].Rotate(Vector3.right, Time.deltaTime * speed * 100, Space.Self);
        }
        for (int i = 0; i < backWheels.Length; i++)
        {
            backWheels[i].Rotate(Vector3.right, Time.deltaTime * speed * 100, Space.Self);
        }
    }

    /// <summary>
    /// Tests a world point against a rectangle centred on carBody in its local x/z plane; height is
    /// ignored.
    /// </summary>
    public bool isPosInCar(Vector3 pos)
    {
        pos = carBody.transform.InverseTransformPoint(pos);
        float x = Mathf.Abs(pos.x);
        float z = Mathf.Abs(pos.z);
        return x < rectSizeForZombie.x && z < rectSizeForZombie.y;
    }

    /// <summary>
    /// Reports the catch to the tutorial, and to the task system only in the normal state. Unless
    /// the car is dead or in another state, it then centres the pivot and enters that side's catch
    /// state.
    /// </summary>
    public void onCatch(bool isLeft)
    {
        int hangedZombieCount = getHangedZombieCount();
        MonoInstance<TutorialController>.instance.onHighwayZombieCatch(getHangedZombie(), hangedZombieCount);
        if (this.stateMachine.isInState(H_CarStateNormal.getInstance()))
        {
            MonoInstance<H_TaskSystem>.instance.onZombieCatch(hangedZombieCount);
        }

        if (hasDie || !this.stateMachine.isInState(H_CarStateNormal.getInstance()))
        {
            return;
        }

        setPivot(CarPivotType.MIDDLE);
        if (isLeft)
        {
            stateMachine.changeState(H_CarStateLeftCatch.getInstance());
        }
        else
        {
            stateMachine.changeState(H_CarStateRightCatch.getInstance());
        }
    }

    /// <summary>
    /// The zombie which will be on collection
    /// </summary>
    /// <param name="isZombieAtLeft"></param>
    public void onShake(bool isZombieAtLeft)
    {
        // Ignored after arrival, during a side collision, or after death.
        if (this.hasArrived || this.isCollisioning)
        {
            return;
        }

        if (hasDie)
        {
            return;
        }

        // The car raises on the side opposite the zombie.
        isLeftRaise = !isZombieAtLeft;

        // shakePower, set by letHangZombiesShake, below 0.1 gives only a little shake; otherwise
        // the pivot moves to the zombie's side and the car raises.
        if (shakePower < 0.1f)
        {
            stateMachine.changeState(H_CarStateLittleShake.getInstance());
            return;
        }

        if (isZombieAtLeft)
        {
            setPivot(CarPivotType.LEFT);
        }
        else
        {
            setPivot(CarPivotType.RIGHT);
        }

        stateMachine.changeState(H_CarStateRaiseUp.getInstance());
    }

    /// <summary>
    /// set the render pivot,carSpring abs pos is not changed
    /// </summary>
    /// <param name="type"></param>
    public void setPivot(CarPivotType type)
    {
        // The offsets on shakeHelper and carHolder are opposite, so they cancel for the child and
        // only the pivot moves.
        switch (type)
        {
            case CarPivotType.MIDDLE:
                shakeHelper.localPosition = Vector3.zero;
                carHolder.localPosition = Vector3.zero;
                break;
            case CarPivotType.LEFT:
                //set car holder parent at left 0.5 position
                shakeHelper.localPosition = new Vector3(-shakePivotOffset, 0, 0);
                carHolder.localPosition = new Vector3(shakePivotOffset, 0, 0);
                break;
            case CarPivotType.RIGHT:
                //set car holder parent at right 0.5 position
                shakeHelper.localPosition = new Vector3(shakePivotOffset, 0, 0);
                carHolder.localPosition = new Vector3(-shakePivotOffset, 0, 0);
                break;
            default:
                break;
        }
    }

    void onSetPivot()
    {
        // Disables the wheel springs on the side opposite the raised side.
        setWheelSpringState(!isLeftRaise, false);
    }

    public void setWheelSpringState(bool isLeft, bool enabled)
    {
        if (isLeft)
        {
            for (int i = 0; i < leftWheelSprings.Length; i++)
            {
                leftWheelSprings[i].enabled = enabled;
            }
        }
        else
        {
            for (int i = 0; i < rightWheelSprings.Length; i++)
            {
                rightWheelSprings[i].enabled = enabled;
            }
        }
    }

    #region zombie logic
    /// <summary>
    /// Counts occupied slots on both sides.
    /// </summary>
    public int getHangedZombieCount()
    {
        int count = 0;
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] != null)
            {
                count++;
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] != null)
            {
                count++;
            }
        }
        return count;
    }
    /// <summary>
    /// Returns the first hanging zombie, checking left slots before right, or null.
    /// </summary>
    Transform getHangedZombie()
    {
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] != null)
            {
                return leftZombies[i].transform;
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] != null)
            {
                return rightZombies[i].transform;
            }
        }
        return null;
    }

    /// <summary>
    /// returns null when both hangs of the side are used already
    /// </summary>
    /// <returns></returns>
    public Transform getZombieHang(bool isLeft, H_Zombie zombie)
    {
        if (isLeft)
        {
            return getRandomHang(leftZombies, leftHangs, zombie);
        }
        else
        {
            return getRandomHang(rightZombies, rightHangs, zombie);
        }
    }

    /// <summary>
    /// Tries a random slot, 0 or 1 (the int overload of Random.Range excludes its max), then the
    /// other. It claims the free slot for zombie and returns that slot's hang transform.
    /// </summary>
    Transform getRandomHang(H_Zombie[] zombies, Transform[] hangs, H_Zombie zombie)
    {
        int index = UnityEngine.Random.Range(0, 2);
        if (zombies[index] == null)
        {
            zombies[index] = zombie;
            return hangs[index];
        }

        index = (index + 1) % 2;
        if (zombies[index] == null)
        {
            zombies[index] = zombie;
            return hangs[index];
        }

        return null;
    }

    /// <summary>
    /// Frees the first slot that holds zombie; false if it is not hanging.
    /// </summary>
    public bool detachZombieFromHang(H_Zombie zombie)
    {
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] == zombie)
            {
                leftZombies[i] = null;
                return true;
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] == zombie)
            {
                rightZombies[i] = null;
                return true;
            }
        }
        return false;
    }

    public void hideHangedZombiesProgress()
    {
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] != null)
            {
                leftZombies[i].hideHealthProgress();
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] != null)
            {
                rightZombies[i].hideHealthProgress();
            }
        }
    }

    /// <summary>
    /// Each zombie is recycled before its slot is cleared, so the car holds no reference to it
    /// afterwards.
    /// </summary>
    public void recycleHangedZombies()
    {
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] != null)
            {
                leftZombies[i].recycleZombie();
                leftZombies[i] = null;
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] != null)
            {
                rightZombies[i].recycleZombie();
                rightZombies[i] = null;
            }
        }
    }

    /// <summary>
    /// use speedup and collide button
    /// </summary>
    public void throwZombies(H_Zombie[] zombies, bool isSpeedUpThrow)
    {
        // Slots are not cleared here.
        foreach (var item in zombies)
        {
            if (item != null)
            {
                item.onThrow(isSpeedUpThrow);
            }
        }
    }

    public void collideThrowZombies()
    {
        for (int i = 0; i < leftZombies.Length; i++)
        {
            if (leftZombies[i] != null)
            {
                leftZombies[i].onCarCollideThrow();
            }
        }
        for (int i = 0; i < rightZombies.Length; i++)
        {
            if (rightZombies[i] != null)
            {
                rightZombies[i].onCarCollideThrow();
            }
        }
    }

    /// <summary>
    /// Same result as getHangedZombieCount() &gt; 0.
    /// </summary>
    public bool isZombieHanged()
    {
        bool zombieHanged = false;
        foreach (var item in leftZombies)
        {
            if (item != null)
            {
                zombieHanged = true;
            }
        }
        foreach (var item in rightZombies)
        {
            if (item != null)
            {
                zombieHanged = true;
            }
        }

        return zombieHanged;
    }
    #endregion zombie logic

    #region shake turn
    /// <summary>
    /// let hang zombie shake and side back to fixed side
    /// </summary>
    public bool isLeftTurn;
    public float timeToShakeFlag;
    /// <summary>
    /// Every 2 seconds the hanging zombies on one side shake, alternating sides and starting with
    /// the right, since isLeftTurn starts false.
    /// </summary>
    public void updateShakeTurn(float deltaTime)
    {
        timeToShakeFlag += deltaTime;
        if (timeToShakeFlag > 2)
        {
            timeToShakeFlag = 0;
            if (isLeftTurn)
            {
                letHangZombiesShake(leftZombies);
            }
            else
            {
                letHangZombiesShake(rightZombies);
            }
            isLeftTurn = !isLeftTurn;
        }
    }

    void letHangZombiesShake(H_Zombie[] zombies)
    {
        float _shakePower = 0;
        foreach (H_Zombie item in zombies)
        {
            if (item != null)
            {
                item.doShake();
                // Each shake raises the zombie's running total by its step, so shakes grow
                // stronger the longer a zombie hangs.
                item.shakePowerTotal += item.shakePowerStep;
                _shakePower += item.shakePowerTotal;
            }
        }
        // Only the side shaken this turn counts, and an empty side gives 0. Example: totals of 0.3
        // and 0.4 with weight 1.4 give 0.5, so heavier cars shake less.
        shakePower = _shakePower / property_weight;
        // In career level 1, before the tutorial is passed, shake power is capped at 0.6.
        if(GameController.getCareerLevel() == 1 && !GameData.hasPassHighwayTutorial && shakePower > 0.6f)
        {
            shakePower = 0.6f;
        }
    }
    #endregion shake turn

    #region collison

    /// <summary>
    /// Last block hit; delaySetCurrentColliderNull clears it 2 seconds later, so the same collider
    /// cannot re-trigger meanwhile.
    /// </summary>
    Collider preCollideCollider;
    void delaySetCurrentColliderNull()
    {
        preCollideCollider = null;
    }

    void delaySetCurrentBlockCarNull()
    {
        blockCollsionCar = null;
    }

    /// <summary>
    /// Reacts only to the H_RoadBlock layer and not after arrival. Middle hits cost health and push
    /// the block; side hits play a rub animation on carSpring, and its end lets Update resume
    /// steering.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (this.hasArrived)
        {
            return;
        }

        if (other.gameObject.layer != LayerMask.NameToLayer("H_RoadBlock"))
        {
            return;
        }
        if (this.preCollideCollider == other)
        {
            return;
        }

        preCollideCollider = other;
        Invoke("delaySetCurrentColliderNull", 2);
        
        // Set for every hit; Update clears it once carSpring's animation stops.
        isCollisioning = true;

        float d = calcCollisionType(other);
        switch (collisionType)
        {
            case CarCollsionType.MIDDLE:
                isHighSpeed = false;
                if (GameController.getCareerLevel() == 1 && !GameData.hasPassHighwayTutorial)
                {
                }
                else
                {
                    // In career level 1, before the tutorial is passed, a middle hit costs no
                    // health.
                    healthCollision--;
                }
                blockCollsionCar = other.attachedRigidbody.GetComponent<H_RoadBlock>();
                if (blockCollsionCar != null)
                {
                    blockCollsionCar.setToRigidbody();
                    // The impulse scales with speed relative to normalSpeed and with the car's
                    // mass. Example: speed 60, normalSpeed 60 and mass 2 give an impulse of 20
                    // along the car's forward.
                    float factor = speed / normalSpeed;
                    factor *= rigidbody.mass;
                    blockCollsionCar.rigidbody.AddForceAtPosition(carRoot.forward * 10f * factor, carRoot.transform.position, ForceMode.Impulse);
                }
                // At zero health the die state takes over; otherwise the car stops and climbs back
                // from zero speed.
                if (healthCollision <= 0)
                {
                    stateMachine.changeState(H_CarStateDie.getInstance());
                }
                else
                {
                    Camera.main.animation.Play();
                    setSpeedZero();
                    Invoke("delayInvokeOnCollide", 0.3f);
                    Invoke("delaySetCurrentBlockCarNull", 1);
                    MonoInstance<AudioController>.instance.play(AudioType.CAR_COLLISION);
                }
                MonoInstance<H_TaskSystem>.instance.onCarCollide();

                H_UIPlaying.instance.refreshHealthProgress(healthCollision, originHealthCollsion);

                collideThrowZombies();

                break;
                case CarCollsionType.LEFT:
                if (d > 0.5f)
                {
                    carSpring.animation.Play("H_car_collision_in_left_big");
                }
                else
                {
                    carSpring.animation.Play("H_car_collision_in_left_little");
                }
                MonoInstance<AudioController>.instance.play(AudioType.CAR_RUB);
                break;
                case CarCollsionType.RIGHT:
                if (d > 0.5f)
                {
                    carSpring.animation.Play("H_car_collision_in_right_big");
                }
                else
                {
                    carSpring.animation.Play("H_car_collision_in_right_little");
                }
                MonoInstance<AudioController>.instance.play(AudioType.CAR_RUB);
                break;
        }
    }

    void delayInvokeOnCollide()
    {
        // The collision is reported to the tutorial only once the tutorial has been passed.
        if (GameData.hasPassHighwayTutorial)
        {
            MonoInstance<TutorialController>.instance.onHighwayCarCollide();
        }
    }

    /// <summary>
    /// Projects the blocker's bounding-box min corner, and the point one width to its right, into
    /// car-local x. The block is LEFT if both are above -0.8 (checked first), RIGHT if both are
    /// below 0.8, and MIDDLE if they straddle that band. d is the nearer edge's distance; the
    /// result is 1 - d / (half the car BoxCollider width), clamped. Example: width 2 and d 0.3 give
    /// 0.7, so the big animation plays.
    /// </summary>
    float calcCollisionType(Collider other)
    {
		Bounds bnds = other.bounds;
        Vector3 min = bnds.min;
        Vector3 right = min + Vector3.right * bnds.size.x;
        Vector3 locMin = transform.InverseTransformPoint(min);
        Vector3 locRight = transform.InverseTransformPoint(right);

        float xMin = locMin.x;
        float xRight = locRight.x;
        float d = 0;
        float f = 0.8f;
        if (xMin > -f && xRight > -f)
        {
            d = Mathf.Min(xMin, xRight);
            collisionType = CarCollsionType.LEFT;
        }
        else if (xMin < f && xRight < f)
        {
            d = Mathf.Min(-xMin, -xRight);
            collisionType = CarCollsionType.RIGHT;
        }
        else
        {
            // d stays 0 here, so a middle hit returns 1.
            collisionType = CarCollsionType.MIDDLE;
        }
        float factor = 1 - Mathf.Clamp01(d / (((BoxCollider)collider).size.x * 0.5f));

        return factor;
    }
    #endregion collison

    #region apis
    public void onArrive()
    {
        // parallel call will call many time
        if (this.hasDie)
        {
            return;
        }

        // Marks arrival, enters the arrive state, calls onGameOver(true), and then throws off any
        // hanging zombies as a non-boost throw.
        this.hasArrived = true;
        stateMachine.changeState(H_CarStateArrive.getInstance());
        MonoInstance<H_GameStateController>.instance.onGameOver(true);
        if (this.isZombieHanged())
        {
            throwZombies(leftZombies, false);
            throwZombies(rightZombies, false);
        }
    }
    #endregion apis
    #endregion method
}
