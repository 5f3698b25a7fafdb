/*
 * Runs one driving level. Start finds the object named "Car", lowers its centre of mass, wires the
 * on-screen buttons, points the follow camera at the car's god point, and copies the level time
 * and medal thresholds into GameData. Each frame, Update counts down the shared clock unless play
 * is paused, steers the front wheels, drives the brake and turn lights, and brakes and fades the
 * engine sound whenever the front motor torque is 0. The gas and brake handlers only set torque
 * values that Update then applies.
 */
using UnityEngine;
using ImobSDK;


public class GameMain : MonoBehaviour {
    private static GameMain instance = null;

    public static GameMain GetInstance() {
        return instance;
    }

    #region Sound
    public AudioSource bgmSound;

    private bool isMotoSoundPlaying = false;

    #endregion
	
	

    public Car carTarget;

    public tk2dTextMesh Timetext;

    public tk2dButton gasButton, breakeButton,unloadButton;

    public tk2dUIToggleButton TierodButton, changeViewButton, stopButton;

    public float time = 100f;
	
	public tk2dUIManager uiManager;

    public GameObject winMenu;
    public StopMenu stopMenu;

    public Camera fistCamera;

    public CameraFollow godCamera;

    public PanCtrl pan;

    public GameObject loadingPlayerPrefs;

    public int winGold = 20, winGilver = 10, winCopper = 5;

    void Start() {
        instance = this;
        carTarget = GameObject.Find("Car").GetComponent<Car>();
        // Only y changes, to -1 in local space; a lower centre of mass makes the rigidbody harder
        // to roll.
        carTarget.rigidbody.centerOfMass = new Vector3(carTarget.rigidbody.centerOfMass.x,
            -1, carTarget.rigidbody.centerOfMass.z);
		gasButton.ButtonUpEvent += new tk2dButton.ButtonHandlerDelegate(OnGasUp);
        gasButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(OnGasDown);
        breakeButton.ButtonUpEvent += new tk2dButton.ButtonHandlerDelegate(OnBreakUp);
        breakeButton.ButtonDownEvent += new tk2dButton.ButtonHandlerDelegate(OnBreakDown);
        changeViewButton.OnToggle += ChangeView;
        unloadButton.ButtonDownEvent += OnUnloadButtonDown;
        stopButton.OnToggle += StopGame;
        // Released buttons show at 60% opacity, and the down handlers switch them to full opacity
        // while held.
        gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
        breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
        TierodButton.offStateGO.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
        TierodButton.onStateGO.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
        godCamera.target = carTarget.gameObject;
        godCamera.godPoint = carTarget.godPoint;

        // The camera may drift 5 units in x and z from the god point before being pulled along;
        // SetIn must run or CameraFollow never moves.
        godCamera.changeValue = 5;
        godCamera.isGod = true;
        godCamera.SetIn();
        fistCamera = carTarget.fistCamera;
        

        godCamera.enabled = true;
        fistCamera.enabled = false;

        if (GameData.isOnBgm) {
            bgmSound.volume = GameData.bgmValue;
            bgmSound.loop = true;
            bgmSound.Play();
        }

        // The inspector time becomes the shared countdown that GameOverMenu watches.
        GameData.gameTime = time;
        if (carTarget.rightLight != null) {
            carTarget.rightLight.enabled = false;
            carTarget.leftLight.enabled = false;
        }

        GameData.winGold = this.winGold;
        GameData.winGilver = this.winGilver;
        GameData.winCopper = this.winCopper;
        // Round flags are cleared here so a win or game-over from the last level cannot end this
        // one.
        GameData.Reset();

        GameData.loadingPlayerPrefs = loadingPlayerPrefs;
    }

    void StopGame(tk2dUIToggleButton obj) {
        // The toggle's off state means paused and shows the menu.
        if (stopButton.IsOn == false) {
            stopMenu.Show();
        } else {
            stopMenu.Hide();
        }
    }

    void ChangeView(tk2dUIToggleButton obj) {
        // Both the component and the object are switched, so one camera is enabled and the other
        // disabled.
        if (godCamera.enabled) {
            godCamera.enabled = false;
            fistCamera.enabled = true;
            fistCamera.gameObject.active = true;
            godCamera.gameObject.active = false;
        } else {
            godCamera.enabled = true;
            fistCamera.enabled = false;
            fistCamera.gameObject.active = false;
            godCamera.gameObject.active = true;
        }
    }

    void OnGasDown(tk2dButton source) {
        gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
        // Drive direction comes from the TierodButton toggle: off reverses. For example, maxMoto
        // 10 puts -10 on both front wheels.
        int rotateDirection = 1;
        if (TierodButton.IsOn == false) {
            rotateDirection = -1;
        }
        carTarget.wfr.motorTorque = rotateDirection * carTarget.maxMoto;
        carTarget.wfl.motorTorque = rotateDirection * carTarget.maxMoto;

        // The engine sound starts once; Update stops it after the fade and clears the flag, so the
        // next press can start it again.
        if (isMotoSoundPlaying == false) {
            carTarget.motoSound.Play();
            isMotoSoundPlaying = true;
        }

    }


    void OnGasUp(tk2dButton source) {
        gasButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
        carTarget.wfr.motorTorque = 0;
        carTarget.wfl.motorTorque = 0;
       
    }

    void OnBreakDown(tk2dButton source) {
		// Update tests for exactly 50 to light both lamps, so these two values must change
		// together.
		carTarget.nowCarBreakToque = 50;
        breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 1);
    }

    void OnBreakUp(tk2dButton source) {
		carTarget.nowCarBreakToque = carTarget.carBreakToque;
        breakeButton.GetComponent<tk2dSprite>().color = new Color(1, 1, 1, 0.6f);
    }


    /// <summary>
    /// Update is called every frame, if the MonoBehaviour is enabled.
    /// </summary>
    void Update() {
        if (GameData.isGameOver) {
            bgmSound.Stop();
        }

        if (GameData.isWin) {
            bgmSound.Stop();
        }

        // Time runs only while play is not paused. The shown seconds are truncated and then
        // clamped, so 12.7 shows 12 and -1.5 shows 0.
        if (GameData.isStop == false) {
            GameData.gameTime -= Time.deltaTime;
            int seconds = (int)GameData.gameTime;
            if (seconds < 0) {
                seconds = 0;
            }
            Timetext.text = "Time:" + seconds.ToString() + "s";
            Timetext.Commit();
        }
        


        //Turning left and right 
        carTarget.wfl.steerAngle = (-pan.angle / 360.0f) * carTarget.maxSteer;
        // Pan angle maps linearly to steering: a 90 degree pan with maxSteer 30 gives -7.5 on both
        // front wheels.
        carTarget.wfr.steerAngle = (-pan.angle / 360.0f) * carTarget.maxSteer;

        if (GameData.isPC) {
            // On PC, the horizontal axis from -1 to 1 overwrites the pan steering set just above.
            carTarget.wfl.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
            carTarget.wfr.steerAngle = Input.GetAxis("Horizontal") * carTarget.maxSteer;
        }


        if (carTarget.leftLight != null) {
            // Both lamps light while the brake holds its torque of 50.
            if (carTarget.nowCarBreakToque == 50) {
                carTarget.leftLight.enabled = true;
                carTarget.rightLight.enabled = true;
            } else {
                carTarget.leftLight.enabled = false;
                carTarget.rightLight.enabled = false;
            }

            // While driving forward, a turn past 5 degrees either way overrides the brake lamps:
            // the right lamp lights for positive angles and the left for negative ones.
            if (carTarget.wfl.motorTorque > 0) {
                if (carTarget.wfl.steerAngle > 5.0f) {
                    carTarget.rightLight.enabled = true;
                    carTarget.leftLight.enabled = false;
                }
                if (carTarget.wfl.steerAngle < -5.0f) {
                    carTarget.rightLight.enabled = false;
                    carTarget.leftLight.enabled = true;
                }
            }
        }
        // With no gas, all four wheels get nowCarBreakToque: carBreakToque when idle, 50 while the
        // brake is held. Pitch drops 0.01 per frame to 0.5, and volume drops to silence, after
        // which the sound stops.
        if (carTarget.wfr.motorTorque == 0) {
            carTarget.wfl.brakeTorque = carTarget.nowCarBreakToque;
            carTarget.wfr.brakeTorque = carTarget.nowCarBreakToque;
            carTarget.wbl.brakeTorque = carTarget.nowCarBreakToque;
            carTarget.wbr.brakeTorque = carTarget.nowCarBreakToque;
            if (carTarget.motoSound.pitch > 0.5) {
                carTarget.motoSound.pitch -= 0.01f;
            }
            if (carTarget.motoSound.volume > 0.01) {
                carTarget.motoSound.volume -= 0.01f;
            } else {
                carTarget.motoSound.volume = 0;
                isMotoSoundPlaying = false;
                carTarget.motoSound.Stop();
            }
        } else {
            // Under power, the brakes are released, pitch climbs to 0.95, and volume climbs to
            // GameData.soundValue.
            carTarget.wfl.brakeTorque = 0;
            carTarget.wfr.brakeTorque = 0;
            carTarget.wbl.brakeTorque = 0;
            carTarget.wbr.brakeTorque = 0;
            if (carTarget.motoSound.pitch < 0.95) {
                carTarget.motoSound.pitch += 0.01f;
            }
            if (carTarget.motoSound.volume < GameData.soundValue) {
                carTarget.motoSound.volume += 0.01f;
            }
        }
    }

    public void BeginTransmit() {
        // Turns off the view toggle and both cameras; EndTransmit has to follow, or no gameplay
        // camera stays active.
        changeViewButton.enabled = false;
        godCamera.enabled = false;
		godCamera.gameObject.active = false;
        fistCamera.enabled = false;
        fistCamera.gameObject.active = false;
    }

    public void EndTransmit() {
        changeViewButton.enabled = true;

        // Restores the camera that matches the toggle: off selects the first-person camera, on
        // selects the follow camera.
        if (changeViewButton.IsOn == false) {
            godCamera.enabled = false;
            fistCamera.enabled = true;
            fistCamera.gameObject.active = true;
            godCamera.gameObject.active = false;
        } else {
            godCamera.enabled = true;
            fistCamera.enabled = false;
            fistCamera.gameObject.active = false;
            godCamera.gameObject.active = true;
        }
    }

    public void OnUnloadButtonDown(tk2dButton button) {
        // The button flips the carriage according to UnloadControl's current isUp state.
        if (UnloadControl.GetInstance().isUp) {
            UnloadControl.GetInstance().OnCloseCarriage();
        } else {
            UnloadControl.GetInstance().OnOpenCarriage();
        }
    }


	
}
