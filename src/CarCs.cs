/*
 * Drives a car from the keyboard axes through four wheel colliders, spins the visible wheel
 * models, and runs the candy-delivery game around it. Each physics step moves the wheel set onto
 * the car, drives only in the Play state, then handles the map key, wheel spin, quit and restart
 * keys; Update handles the pause key. Pausing or opening the map saves the velocities of the car
 * and of 36 candy bodies, makes the car and every body under CandyBox kinematic, and undoes this
 * in reverse order on return. Entering a tree trigger hands over up to three candies, lights that
 * tree and adds three to a score that wins at 30.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class CarCs : MonoBehaviour
{
    //calculation part
    private float MaximaDirecao = 40f;
    /// <summary>
    /// Scales the Vertical axis into motor torque: an axis of 0.5 gives 5000 and full reverse gives
    /// -10000.
    /// </summary>
    private float FordaDeAceleracao = 10000f;
    /// <summary>
    /// Brake torque put on all four wheels while Space is held.
    /// </summary>
    private float BrakePower = 1e+38f;
    public float ForceNow;
    public float AngleNow;
    /// <summary>
    /// ForceNow, AngleNow and BrakeNow are written by CarDrive in each Play step and read nowhere
    /// else in this class.
    /// </summary>
    public float BrakeNow;

    /// <summary>
    /// Tree objects paired by number with the T1 to T10 trigger tags; only their child Light
    /// components are switched here.
    /// </summary>
    public GameObject t1, t2, t3, t4, t5, t6, t7, t8, t9, t10;

    /// <summary>
    /// Shown while Status is Menu; resetgame acts only while this reference is assigned.
    /// </summary>
    public GameObject PauseMenuObj;

    //wheels
    public GameObject WheelSet;

    //carpart
    public Rigidbody RigitBody;
    /// <summary>
    /// WL and WR both steer and receive drive torque; RL and RR only ever get brake torque.
    /// </summary>
    public WheelCollider WL;
    public WheelCollider WR;
    public WheelCollider RL;
    public WheelCollider RR;

    //Candys
    public GameObject CandyBox;
    /// <summary>
    /// Start appends every active transform under CandyBox tagged Candy, in hierarchy order, and
    /// CandyGive takes from the front of this list.
    /// </summary>
    public List<Transform> gs;

    //screen
    public Text MT, MI1, MI2, MI3;
    /// <summary>
    /// Visible wheel models, turned only by WheelRotate and not linked to the wheel colliders.
    /// </summary>
    public GameObject W1, W2, W3, W4;
    /// <summary>
    /// Spin step in degrees: it grows by 0.01 per physics step while forward is held, shrinks while
    /// reverse is held, and has no bound.
    /// </summary>
    private float rotx;
    /// <summary>
    /// Set only to W or S; decides the direction of the coasting spin while no drive key is held.
    /// </summary>
    private KeyCode lastkey;
    /// <summary>
    /// Car position from the previous physics step, used to tell whether the car moved.
    /// </summary>
    private Vector3 lastpos;

    //velocity
    private Vector3 velo;
    /// <summary>
    /// velo and avelo carry the car's motion across a pause or a map view; PauseMenuCheck and
    /// MapWatchCheck both write and read them.
    /// </summary>
    private Vector3 avelo;

    //map
    public GameObject MapCam, DefCam;

    //others
    public string Status = "Play";  //Play, Menu or Map
    /// <summary>
    /// Hint text set aside while the map is open, so tree messages come back afterwards.
    /// </summary>
    private string lasthint;
    //Candy
    public Rigidbody cfb1, cfb2, cfb3, cfb4, cfb5;
    public Rigidbody cfb6, cfb7, cfb8, cfb9, cfb10, cfb11, cfb12;
    public Rigidbody cfb13, cfb14, cfb15, cfb16, cfb17, cfb18;
    public Rigidbody cfb19, cfb20, cfb21, cfb22, cfb23, cfb24;
    public Rigidbody cfb25, cfb26, cfb27, cfb28, cfb29, cfb30;
    public Rigidbody cfb31, cfb32, cfb33, cfb34, cfb35, cfb36;
    /// <summary>
    /// Linear velocity snapshot per candy body, cvN belonging to cfbN; stopcandy fills these and
    /// playcandy writes them back.
    /// </summary>
    private Vector3 cv1, cv2, cv3, cv4; private Vector3 cv5, cv6, cv7, cv8, cv9;
    private Vector3 cv10, cv11, cv12, cv13, cv14, cv15, cv16, cv17, cv18, cv19;
    private Vector3 cv20, cv21, cv22, cv23, cv24, cv25, cv26, cv27, cv28, cv29;
    private Vector3 cv30, cv31, cv32, cv33, cv34, cv35, cv36;
    /// <summary>
    /// Angular velocity snapshot, cavN belonging to cfbN, filled and read alongside the cv fields.
    /// </summary>
    private Vector3 cav1, cav2, cav3, cav4; private Vector3 cav5, cav6, cav7, cav8, cav9;
    private Vector3 cav10, cav11, cav12, cav13, cav14, cav15, cav16, cav17, cav18, cav19;
    private Vector3 cav20, cav21, cav22, cav23, cav24, cav25, cav26, cav27, cav28, cav29;
    private Vector3 cav30, cav31, cav32, cav33, cav34, cav35, cav36;

    /// <summary>
    /// Overwritten by each CandyFreeze call.
    /// </summary>
    private Rigidbody[] rbs;

    public Text ut;
    public Text ct;
    /// <summary>
    /// Score shown as cntd/30; each lit tree adds 3, so all ten trees reach 30.
    /// </summary>
    private int cntd = 0;
    /// <summary>
    /// nili is switched off and dyli on when the score reaches 30.
    /// </summary>
    public GameObject nili;
    public GameObject dyli;

    // Start is called before the first frame update
    void Start()
    {
        Screen.orientation = ScreenOrientation.LandscapeLeft;
        Cursor.visible = false;

        // Without the include-inactive flag only active objects are found, and the CandyBox root
        // itself is returned too, kept only if it is tagged Candy.
        Transform[] ts = CandyBox.GetComponentsInChildren<Transform>();
        foreach (Transform tx in ts)
        {
            if (tx.tag == "Candy")
            {
                // Appending keeps any entries set in the Inspector ahead of these in CandyGive's
                // scan.
                gs.Add(tx);
            }
        }
        RigitBody.mass = 1500f;
        Status = "Play";
        // Every tree starts unlit, whatever its lights were set to in the scene.
        OffAllLights();
    }

    void FixedUpdate()
    {
        // The wheel set copies the car's pose before any driving, in each physics step and in
        // every state.
        WheelSet.transform.position = transform.position;
        WheelSet.transform.rotation = transform.rotation;
        // Outside Play no torque or steering is written, so the wheel colliders keep their last
        // values.
        if (Status == "Play") { CarDrive(); }
        MapWatchCheck();
        WheelRotate();

        //debug stuff
        exitgame();
        // Both keys are polled in every physics step, whatever the state.
        resetgame();
    }

    // Update is called once per frame, so the Escape key-down of each frame is seen exactly once.
    void Update()
    {
        PauseMenuCheck();
    }

    private void exitgame()
    {
        // P quits only while the pause menu state is active.
        if (Input.GetKey(KeyCode.P) && Status == "Menu")
        {
            Application.Quit();
        }
    }

    private void resetgame()
    {
        // R works in any state, loading build scene 1 right after writing the restart message.
        if (Input.GetKey(KeyCode.R) && PauseMenuObj != null)
        {
            MT.text = "Restarting Game..."; MI1.text = string.Empty; MI2.text = string.Empty; MI3.text = string.Empty;
            SceneManager.LoadScene(1);
        }
    }

    private void CarDrive()
    {
        Status = "Play";
        // Axis values run from -1 to 1, so torque stays within plus or minus 10000.
        ForceNow = Input.GetAxis("Vertical") * FordaDeAceleracao;
        // A Horizontal value of -0.25 gives a steer angle of -10 degrees.
        AngleNow = Input.GetAxis("Horizontal") * MaximaDirecao;
        // Read before the brake torque below changes, so this holds the value from the previous
        // step.
        BrakeNow = WL.brakeTorque;
        WL.steerAngle = AngleNow;
        WR.steerAngle = AngleNow;
        // While braking, motorTorque is not cleared, so the front wheels keep their last drive
        // torque under the brakes.
        if (Input.GetKey(KeyCode.Space))
        {
            WL.brakeTorque = BrakePower;
            WR.brakeTorque = BrakePower;
            RL.brakeTorque = BrakePower;
            RR.brakeTorque = BrakePower;
        }
        else
        {
            // Only the steering pair is driven; releasing Space also releases all four brakes in
            // the same step.
            WL.motorTorque = ForceNow;
            WR.motorTorque = ForceNow;
            WL.brakeTorque = 0;
            WR.brakeTorque = 0;
            RL.brakeTorque = 0;
            RR.brakeTorque = 0;
        }

    }

    private void WheelRotate()
    {
        // The spin is scaled by the axis value, so just after a key press, while the axis is still
        // small, the wheels turn little.
        if (Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow))
        {
            // After 100 steps holding W, rotx is 1, so each step adds about one degree of X
            // rotation per wheel, times the axis.
            rotx = rotx + 0.01f;
            float vert1 = Input.GetAxis("Vertical");
            W1.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W2.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W3.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W4.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            lastkey = KeyCode.W;
        }

        // With W and S both held, rotx rises and falls back in the same step and lastkey ends as
        // S.
        if (Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow))
        {
            rotx = rotx - 0.01f;
            float vert1 = Input.GetAxis("Vertical");
            W1.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W2.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W3.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            W4.transform.Rotate(new Vector3(rotx, 0, 0) * vert1);
            lastkey = KeyCode.S;
        }
        Vector3 currpos = transform.position;
        // Any movement, including sliding or being pushed, keeps the wheels spinning in the last
        // key's direction; while the car is kinematic its position stays put, so there is no
        // coasting spin.
        if (currpos != lastpos)
        {
            if (lastkey == KeyCode.W || lastkey == KeyCode.UpArrow)
            {
                rotx = rotx + 0.01f;
                W1.transform.Rotate(new Vector3(rotx, 0, 0));
                W2.transform.Rotate(new Vector3(rotx, 0, 0));
                W3.transform.Rotate(new Vector3(rotx, 0, 0));
                W4.transform.Rotate(new Vector3(rotx, 0, 0));
            }
            if (lastkey == KeyCode.S || lastkey == KeyCode.DownArrow)
            {
                rotx = rotx - 0.01f;
                W1.transform.Rotate(new Vector3(rotx, 0, 0));
                W2.transform.Rotate(new Vector3(rotx, 0, 0));
                W3.transform.Rotate(new Vector3(rotx, 0, 0));
                W4.transform.Rotate(new Vector3(rotx, 0, 0));
            }
        }
        // Saved every step so the next comparison covers exactly one physics step.
        lastpos = currpos;
    }
    private void PauseMenuCheck()
    {
        // The branch is chosen by the car body's kinematic flag, not by Status.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (RigitBody.isKinematic == false)
            {
                // Velocities are read while the body is still dynamic, before the flag change
                // below.
                velo = RigitBody.velocity;
                avelo = RigitBody.angularVelocity;
                RigitBody.isKinematic = true;
                // Candy velocities are saved before CandyFreeze makes the candy bodies kinematic.
                stopcandy();
                CandyFreeze(true);
                Status = "Menu";
                PauseMenuObj.SetActive(true);
            }
            else if (RigitBody.isKinematic == true)
            {
                // The car is made dynamic before its velocities are restored, so they take effect.
                RigitBody.isKinematic = false;
                RigitBody.velocity = velo;
                RigitBody.angularVelocity = avelo;

                // The candy bodies are made dynamic again before their velocities are restored,
                // as a kinematic body ignores the velocity it is given.
                CandyFreeze(false);
                playcandy();
                Status = "Play";
                PauseMenuObj.SetActive(false);
            }
        }
    }

    private void MapWatchCheck()
    {
        // The map lasts only while M is held: the first step with M down enters it, and the first
        // step without M leaves it.
        if (Input.GetKey(KeyCode.M))
        {
            // Checking Play stops repeated entry on later steps and keeps M from acting while the
            // pause menu is open.
            if (Status == "Play")
            {
                velo = RigitBody.velocity;
                avelo = RigitBody.angularVelocity;
                RigitBody.isKinematic = true;
                stopcandy();
                CandyFreeze(true);
                Status = "Map";
                MapCam.SetActive(true);
                DefCam.SetActive(false);
                // The hint text is hidden during the map and restored from lasthint on return.
                lasthint = ut.text; ut.text = string.Empty;
            }
        }
        else if (Status == "Map")
        {
            RigitBody.isKinematic = false;
            RigitBody.velocity = velo;
            RigitBody.angularVelocity = avelo;
            CandyFreeze(false);
            playcandy();
            Status = "Play";
            MapCam.SetActive(false);
            // Restoring the hint text before the default camera returns brings back the last tree
            // message.
            ut.text = lasthint;
            DefCam.SetActive(true);
        }
    }

    private void stopcandy()
    {
        // All 36 candy bodies must be assigned; each body's linear and angular velocity goes to
        // the slot with its number.
        cv1 = cfb1.velocity;
        cv2 = cfb2.velocity;
        cv3 = cfb3.velocity;
        cv4 = cfb4.velocity;
        cv5 = cfb5.velocity;
        cv6 = cfb6.velocity;
        cv7 = cfb7.velocity;
        cv8 = cfb8.velocity;
        cv9 = cfb9.velocity;
        cv10 = cfb10.velocity;
        cv11 = cfb11.velocity;
        cv12 = cfb12.velocity;
        cv13 = cfb13.velocity;
        cv14 = cfb14.velocity;
        cv15 = cfb15.velocity;
        cv16 = cfb16.velocity;
        cv17 = cfb17.velocity;
        cv18 = cfb18.velocity;
        cv19 = cfb19.velocity;
        cv20 = cfb20.velocity;
        cv21 = cfb21.velocity;
        cv22 = cfb22.velocity;
        cv23 = cfb23.velocity;
        cv24 = cfb24.velocity;
        cv25 = cfb25.velocity;
        cv26 = cfb26.velocity;
        cv27 = cfb27.velocity;
        cv28 = cfb28.velocity;
        cv29 = cfb29.velocity;
        cv30 = cfb30.velocity;
        cv31 = cfb31.velocity;
        cv32 = cfb32.velocity;
        cv33 = cfb33.velocity;
        cv34 = cfb34.velocity;
        cv35 = cfb35.velocity;
        cv36 = cfb36.velocity;

        cav1 = cfb1.angularVelocity;
        cav2 = cfb2.angularVelocity;
        cav3 = cfb3.angularVelocity;
        cav4 = cfb4.angularVelocity;
        cav5 = cfb5.angularVelocity;
        cav6 = cfb6.angularVelocity;
        cav7 = cfb7.angularVelocity;
        cav8 = cfb8.angularVelocity;
        cav9 = cfb9.angularVelocity;
        cav10 = cfb10.angularVelocity;
        cav11 = cfb11.angularVelocity;
        cav12 = cfb12.angularVelocity;
        cav13 = cfb13.angularVelocity;
        cav14 = cfb14.angularVelocity;
        cav15 = cfb15.angularVelocity;
        cav16 = cfb16.angularVelocity;
        cav17 = cfb17.angularVelocity;
        cav18 = cfb18.angularVelocity;
        cav19 = cfb19.angularVelocity;
        cav20 = cfb20.angularVelocity;
        cav21 = cfb21.angularVelocity;
        cav22 = cfb22.angularVelocity;
        cav23 = cfb23.angularVelocity;
        cav24 = cfb24.angularVelocity;
        cav25 = cfb25.angularVelocity;
        cav26 = cfb26.angularVelocity;
        cav27 = cfb27.angularVelocity;
        cav28 = cfb28.angularVelocity;
        cav29 = cfb29.angularVelocity;
        cav30 = cfb30.angularVelocity;
        cav31 = cfb31.angularVelocity;
        cav32 = cfb32.angularVelocity;
        cav33 = cfb33.angularVelocity;
        cav34 = cfb34.angularVelocity;
        cav35 = cfb35.angularVelocity;
        cav36 = cfb36.angularVelocity;
    }

    private void playcandy()
    {
        // Writes each snapshot back to the body it was taken from; a body that was never
        // snapshotted gets a zero vector.
        cfb1.velocity = cv1;
        cfb2.velocity = cv2;
        cfb3.velocity = cv3;
        cfb4.velocity = cv4;
        cfb5.velocity = cv5;
        cfb6.velocity = cv6;
        cfb7.velocity = cv7;
        cfb8.velocity = cv8;
        cfb9.velocity = cv9;
        cfb10.velocity = cv10;
        cfb11.velocity = cv11;
        cfb12.velocity = cv12;
        cfb13.velocity = cv13;
        cfb14.velocity = cv14;
        cfb15.velocity = cv15;
        cfb16.velocity = cv16;
        cfb17.velocity = cv17;
        cfb18.velocity = cv18;
        cfb19.velocity = cv19;
        cfb20.velocity = cv20;
        cfb21.velocity = cv21;
        cfb22.velocity = cv22;
        cfb23.velocity = cv23;
        cfb24.velocity = cv24;
        cfb25.velocity = cv25;
        cfb26.velocity = cv26;
        cfb27.velocity = cv27;
        cfb28.velocity = cv28;
        cfb29.velocity = cv29;
        cfb30.velocity = cv30;
        cfb31.velocity = cv31;
        cfb32.velocity = cv32;
        cfb33.velocity = cv33;
        cfb34.velocity = cv34;
        cfb35.velocity = cv35;
        cfb36.velocity = cv36;

        cfb1.angularVelocity = cav1;
        cfb2.angularVelocity = cav2;
        cfb3.angularVelocity = cav3;
        cfb4.angularVelocity = cav4;
        cfb5.angularVelocity = cav5;
        cfb6.angularVelocity = cav6;
        cfb7.angularVelocity = cav7;
        cfb8.angularVelocity = cav8;
        cfb9.angularVelocity = cav9;
        cfb10.angularVelocity = cav10;
        cfb11.angularVelocity = cav11;
        cfb12.angularVelocity = cav12;
        cfb13.angularVelocity = cav13;
        cfb14.angularVelocity = cav14;
        cfb15.angularVelocity = cav15;
        cfb16.angularVelocity = cav16;
        cfb17.angularVelocity = cav17;
        cfb18.angularVelocity = cav18;
        cfb19.angularVelocity = cav19;
        cfb20.angularVelocity = cav20;
        cfb21.angularVelocity = cav21;
        cfb22.angularVelocity = cav22;
        cfb23.angularVelocity = cav23;
        cfb24.angularVelocity = cav24;
        cfb25.angularVelocity = cav25;
        cfb26.angularVelocity = cav26;
        cfb27.angularVelocity = cav27;
        cfb28.angularVelocity = cav28;
        cfb29.angularVelocity = cav29;
        cfb30.angularVelocity = cav30;
        cfb31.angularVelocity = cav31;
        cfb32.angularVelocity = cav32;
        cfb33.angularVelocity = cav33;
        cfb34.angularVelocity = cav34;
        cfb35.angularVelocity = cav35;
        cfb36.angularVelocity = cav36;
    }

    private void CandyFreeze(bool con)
    {
        // The include-inactive flag also catches candies hidden by CandyGive, and every body under
        // CandyBox is switched, not just the 36 snapshotted ones.
        rbs = CandyBox.GetComponentsInChildren<Rigidbody>(true);
        foreach (Rigidbody r in rbs)
        {
            r.isKinematic = con;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        // Once the hint text carries the M1 tag, every tree trigger is ignored.
        if (ut.tag != "M1")
        {
            // Each T tag follows the same steps: CandyGive, then, if any candy was handed over,
            // light that tree, hide the trigger so it cannot score again, add 3 and show a hint.
            if (other.gameObject.CompareTag("T1"))
            {
                CandyGive();
                // Any count from 1 to 3 passes, so a tree reached with only one candy left still
                // adds the full 3.
                if (gc != 0)
                {
                    TurnOnOffLights(t1, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Grate ! Use Space to brake.\nNow you can reach to other Christmas trees.";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T2"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t2, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "You Rock !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T3"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t3, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "You Rock !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T4"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t4, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Hold M to see the Map.\n And you will able to find other trees that you not reach yet.";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T5"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t5, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Well Done !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; }
            }
            if (other.gameObject.CompareTag("T6"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t6, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Hold M to see the Map.\n And you will able to find other trees that you not reach yet.";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T7"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t7, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Excelent !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T8"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t8, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Hold M to see the Map.\n And you will able to find other trees that you not reach yet.";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T9"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t9, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Nice !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }
            if (other.gameObject.CompareTag("T10"))
            {
                CandyGive();
                if (gc != 0)
                {
                    TurnOnOffLights(t10, true);
                    other.gameObject.SetActive(false); cntd += 3; ut.text = "Well Done !";
                }
                else { ut.text = "Oops ! Looks like you dropped them away :(\nPress Ecs and Restart Game."; ut.tag = "Finish"; }
            }


            // Written on every trigger entry, including untagged ones; after four lit trees it
            // reads 12/30.
            ct.text = cntd.ToString() + "/30";
            // The win check runs after the counter update, so the tree that brings the score to 30
            // shows the closing message instead of its own hint.
            if (cntd >= 30)
            {
                ut.text = "Merry Christams Buddy ! Thanks for Play :)";
                nili.SetActive(false);
                dyli.SetActive(true);
            }

        }
    }

    /// <summary>
    /// Called from Start, so the scene opens with all ten trees dark.
    /// </summary>
    private void OffAllLights()
    {
        TurnOnOffLights(t1, false);
        TurnOnOffLights(t2, false);
        TurnOnOffLights(t3, false);
        TurnOnOffLights(t4, false);
        TurnOnOffLights(t5, false);
        TurnOnOffLights(t6, false);
        TurnOnOffLights(t7, false);
        TurnOnOffLights(t8, false);
        TurnOnOffLights(t9, false);
        TurnOnOffLights(t10, false);
    }

    private Light[] lights;

    /// <summary>
    /// The include-inactive flag reaches lights on disabled children too.
    /// </summary>
    private void TurnOnOffLights(GameObject obj, bool con)
    {
        lights = obj.GetComponentsInChildren<Light>(true);
        foreach (Light lg in lights)
        {
            lg.enabled = con;
        }
    }

    /// <summary>
    /// Number of candies handed over by the latest CandyGive, from 0 to 3; reset on each call.
    /// </summary>
    private float gc = 0;
    /// <summary>
    /// Running total across all trees; nothing in this class resets it.
    /// </summary>
    public int CC = 0;
    private void CandyGive()
    {
        gc = 0;
        float c = 0;
        // Scans the whole list but takes only the first three entries still tagged Candy: with
        // five Candy entries A to E, the first call takes A, B and C, and the second takes D and
        // E, leaving gc at 2.
        foreach (Transform t in gs)
        {
            if (t.tag == "Candy" && c < 3)
            {
                CC++; gc++;
                // Retagging stops a handed-over candy from being taken again, and any entry
                // retagged elsewhere is skipped as well.
                t.gameObject.tag = "GCandy";
                // Hidden candies stay inside CandyFreeze's search, which includes inactive
                // objects.
                t.gameObject.SetActive(false);
                c++;
            }
        }
    }

}
