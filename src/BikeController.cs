/*
 * Drives a physics bike from touch and tilt input and reacts to what it touches. FixedUpdate turns
 * a touch on either half of the screen into a drive value h, which sets the wheel hinge motors, a
 * body torque, the exhaust smoke and the static speed that SoundController reads for engine pitch.
 * The camera's orthographic size follows the bike's horizontal speed. OnTriggerEnter counts stars,
 * plays pickup effects and ends the run on a flag or a crash collider. is_gameover, set there or
 * by Pausebike, makes FixedUpdate skip all input and physics work.
 */
using UnityEngine;
using System.Collections;
using System;

public class BikeController : MonoBehaviour
{

    public SoundController sound;

    public GameObject Frontwheel;

    public GameObject Rearwheel;

    public Camera mainCam;

    /// <summary>
    /// Drive input: -1 for a left-half touch, 1 for a right-half touch, 0 with no touch. Its sign
    /// also sets the motor direction and the body torque.
    /// </summary>
    float h;
    public float SpeedToBeRotate;

    /// <summary>
    /// Cycles 0, 1, 2 on each star pickup and picks which of that colour's three emitters to reuse.
    /// It is shared by all colours, so a yellow star followed by a red star uses slots 0 and 1.
    /// </summary>
    private int pingpong;

    public bool is_gameover;

    public Camera cam;
    float screenwidth;

    public static BikeController Instance;

    //display stars

    public TextMesh txt_star;

    public static int starcount;
    
    private Vector3 col_pos;

    /// <summary>
    /// Static engine speed, ramped while driving and set back to 1 on enable, on the flag and on a
    /// crash.
    /// </summary>
    public static float speed;
    //Particles Reference
    [Serializable]
    public class particles
    {
        public Transform[] trans;

        public ParticleSystem[] ps;
    }

    /// <summary>
    /// Indexed by star colour: 0 yellow, 1 purple, 2 red, 3 white. Each entry needs at least three
    /// transforms and three particle systems, one per pingpong slot.
    /// </summary>
    public particles[] particle;
    
    //bike blast particle
    public Transform trans_bike_blast;

    public ParticleSystem ps_bike_blast;

    #region Bike Smoke

    JointMotor motor;
    float dir;
    float bike_speed;
    float zoomfactor;
    #endregion
    public float maxZoom = 25;
    public float minZoom = 15;
    public float speedOfZooming = 0.1f;

    public ParticleSystem ps_bikesmoke;


    public UI_Script ui_script;

    private string tagname;

    void Start()
    {
        screenwidth = Screen.width / 2.0f;

        // Scales both zoom limits by 16/9 divided by AIS.UI.aspectRatio. At a ratio of 16/9 the
        // limits stay 15 and 25, and a larger ratio makes them smaller.
        float temp_aspect_ratio = 1.0f / AIS.UI.aspectRatio;
        minZoom = temp_aspect_ratio * minZoom * 16.0f / 9.0f;
        maxZoom = temp_aspect_ratio * maxZoom * 16.0f / 9.0f;
    }

    bool centre_lowered;

    void OnEnable()
    {
        h = 0;
        speed = 1.0f;

        //making ccenter of mass
        if (centre_lowered)
            return;
        centre_lowered = true;
        var lcom = rigidbody.centerOfMass;
        // Lowering the centre of mass by one unit keeps the bike from flipping too easily under
        // the drive torque. Only the first enable lowers it; later ones leave it as it is.
        lcom.y -= 1;

        rigidbody.centerOfMass = lcom;
    }

    void FixedUpdate()
    {
        if (is_gameover)
            return;


        if (Input.touchCount > 0)
        {
            // Only the first touch counts. A touch exactly on the midline matches neither branch
            // and leaves h unchanged.
            Touch t = Input.touches[0];
            if (t.position.x < screenwidth)
            {
                if (h != -1.0f)
                {
                    h = -1.0f;	
                }
            }
            else if (t.position.x > screenwidth)
            {
                if (h != 1.0f)
                {
                    h = 1.0f;
                }
            }
        }
        else
        {
            if (h != 0)
            {
                h = 0.0f;
            }
        }

        //BikeSmoke handle
        if (h == 1)
        {
            // Smoke shows only while h is 1. Driving left or coasting sets the cap to 0, so no
            // particles can exist.
            if (ps_bikesmoke.maxParticles != 100)
            {
                ps_bikesmoke.maxParticles = 100;
            }
        }
        else if (ps_bikesmoke.maxParticles != 0)
        {
            ps_bikesmoke.maxParticles = 0;    
        }

        //Speed Logic
        if (h != 0)
        {
            if (speed < 10.0f)
            {
                // At 8.5 per second and a 0.02 s step, speed gains 0.17 per tick, so going from 1
                // to 10 takes about 53 ticks. The check comes before the add, so speed can end
                // just over 10.
                speed += Time.deltaTime * 8.5f;    
            }
        }
        else
        {
            if (speed > 1.05f)
            {
                // Coasting can stop a little under 1.05: with a 0.02 s step, 1.1 minus 0.15 gives
                // 0.95.
                speed -= Time.deltaTime * 7.5f;    
            }
        }

        //Zooming Effect Logic
        bike_speed = Mathf.Abs(rigidbody.velocity.x);
        // Horizontal speed itself is the target orthographic size, clamped to the zoom limits, so
        // any speed below minZoom keeps the closest view.
        zoomfactor = Mathf.Clamp(bike_speed, minZoom, maxZoom);
        mainCam.orthographicSize = Mathf.Lerp(mainCam.orthographicSize, zoomfactor, Time.deltaTime * 2f);
        // JointMotor is a struct, so it is edited as a copy and written back to each joint. Both
        // wheels get force 150 and a target velocity of -4000 for h = 1 or 4000 for h = -1. At h =
        // 0 the motors are off.
        motor = Rearwheel.hingeJoint.motor;
        motor.force = ((h != 0) ? 1 : 0) * 150;
        motor.freeSpin = true;
        motor.targetVelocity = -h * 4000;
        Rearwheel.hingeJoint.useMotor = (h != 0);
        Rearwheel.hingeJoint.motor = motor;
        Frontwheel.hingeJoint.useMotor = (h != 0);
        Frontwheel.hingeJoint.motor = motor;
        // Adds -15000 × h of torque about the local z axis: -15000 when driving right, 15000 when
        // driving left.
        rigidbody.AddRelativeTorque(0, 0, -h * 15000);

//Gyro input
        dir = Input.acceleration.x;
        // Tilt beyond 0.2 either way replaces the angular velocity outright for that step. With
        // SpeedToBeRotate 4 and a tilt of 0.5 the result is (0, 0, -2).
        if (dir <= -0.2f || dir >= 0.2f)
            rigidbody.angularVelocity = Vector3.back * SpeedToBeRotate * dir;

    }

    void OnTriggerEnter(Collider col)
    {
        //Collecting Stars
        col_pos = col.transform.position;
        tagname = col.tag;

        if (tagname == "Yellow_Star")
        {
            // The four star branches differ only in their particle entry. Each one hides the star
            // so it cannot trigger again, updates the count and label, and plays the pickup sound.
            col.gameObject.SetActive(false);
            starcount++;

            txt_star.text = starcount.ToString();

            sound.play_Starsound();

            if (pingpong == 0)
            {
                pingpong = 1;
                particle[0].trans[0].position = col_pos;
                particle[0].ps[0].Play();
            }
            else if (pingpong == 1)
            {
                pingpong = 2;
                particle[0].trans[1].position = col_pos;
                particle[0].ps[1].Play();
            }
            else
            {
                pingpong = 0;
                particle[0].trans[2].position = col_pos;
                particle[0].ps[2].Play();
            }
        }

        if (tagname == "Purple_Star")
        {
            col.gameObject.SetActive(false);
            starcount++;
            
            txt_star.text = starcount.ToString();
            
            sound.play_Starsound();
            
            if (pingpong == 0)
            {
                pingpong = 1;
                particle[1].trans[0].position = col_pos;
                particle[1].ps[0].Play();
            }
            else if (pingpong == 1)
            {
                pingpong = 2;
                particle[1].trans[1].position = col_pos;
                particle[1].ps[1].Play();
            }
            else
            {
                pingpong = 0;
                particle[1].trans[2].position = col_pos;
                particle[1].ps[2].Play();
            }
        }

        if (tagname == "Red_Star")
        {
            col.gameObject.SetActive(false);
            starcount++;
            
            txt_star.text = starcount.ToString();
            
            sound.play_Starsound();
            
            if (pingpong == 0)
            {
                pingpong = 1;
                particle[2].trans[0].position = col_pos;
                particle[2].ps[0].Play();
            }
            else if (pingpong == 1)
            {
                pingpong = 2;
                particle[2].trans[1].position = col_pos;
                particle[2].ps[1].Play();
            }
            else
            {
                pingpong = 0;
                particle[2].trans[2].position = col_pos;
                particle[2].ps[2].Play();
            }
        }

        if (tagname == "White_Star")
        {
            col.gameObject.SetActive(false);
            starcount++;
            
            txt_star.text = starcount.ToString();
            
            sound.play_Starsound();
            
            if (pingpong == 0)
            {
                pingpong = 1;
                particle[3].trans[0].position = col_pos;
                particle[3].ps[0].Play();
            }
            else if (pingpong == 1)
            {
                pingpong = 2;
                particle[3].trans[1].position = col_pos;
                particle[3].ps[1].Play();
            }
            else
            {
                pingpong = 0;
                particle[3].trans[2].position = col_pos;
                particle[3].ps[2].Play();
            }
        }

        if (col.tag == "Flag")
        {
            // SpeedToBeRotate is zeroed here and on a crash, so only the first flag contact of a
            // run completes the level.
            if (SpeedToBeRotate != 0)
            {
                sound.play_Level_complete_sound();
                sound.bikeAudio.pitch = 1.0f;
                speed = 1;
                
                ui_script._Display_levelCompletpopup();
                
                SpeedToBeRotate = 0;
                h = 0;
                is_gameover = true;
                // The bike keeps coasting until slowdownbike freezes it half a second later.
                StartCoroutine(slowdownbike());
            }
        }


        // Crashes are matched by object name, not tag. They are ignored once the run has ended or
        // in easy mode, and unlike the flag they freeze the bike at once.
        if (col.gameObject.name == "_collider" && !is_gameover && !UI_Script.easyMode)
        {
            trans_bike_blast.position = transform.position;
            ps_bike_blast.Play();
            
            sound.play_Level_Fail_sound();
            
            sound.bikeAudio.pitch = 1.0f;
            speed = 1;
            SpeedToBeRotate = 0;
            h = 0;
            is_gameover = true;
            rigidbody.isKinematic = true;
            ui_script._Display_levelfailedpopup();
        }
    }

    IEnumerator slowdownbike()
    {
        yield return new WaitForSeconds(0.5f);
        rigidbody.isKinematic =	true;
    }

    Vector3 currentvelocity;
    Vector3 angularvelocity;

    /// <summary>
    /// true saves the body's velocities and freezes the body and both wheels. false unfreezes them
    /// and restores those velocities, so motion resumes where it stopped.
    /// </summary>
    public void Pausebike(bool flag)
    {

        if (flag)
        {
            is_gameover = true;
            currentvelocity = rigidbody.velocity;
            angularvelocity = rigidbody.angularVelocity;

            rigidbody.isKinematic = true;
            Frontwheel.rigidbody.isKinematic = true;
            Rearwheel.rigidbody.isKinematic = true;
        }
        else
        {
            is_gameover = false;
            rigidbody.isKinematic = false;
            rigidbody.velocity = currentvelocity;
            rigidbody.angularVelocity = angularvelocity;
            Frontwheel.rigidbody.isKinematic = false;
            Rearwheel.rigidbody.isKinematic = false;
        }
    }

    #region Accident bikes

    public GameObject[] accident_tier;

    Vector3 curr_vel;
    Vector3 curr_angularvel;

    /// <summary>
    /// Places the two loose wheels on the real wheels' positions before showing them: index 0 at
    /// the front, index 1 at the rear.
    /// </summary>
    public void Enable_Fake_Tiers()
    {
        accident_tier[0].transform.position = Frontwheel.transform.position;
        accident_tier[1].transform.position = Rearwheel.transform.position;

        accident_tier[0].gameObject.SetActive(true);
        accident_tier[1].gameObject.SetActive(true);

    }

    public void Disable_Fake_Tiers()
    {
        accident_tier[0].gameObject.SetActive(false);
        accident_tier[1].gameObject.SetActive(false); 
    }

    #endregion
}
