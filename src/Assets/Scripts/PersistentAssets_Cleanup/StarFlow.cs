/*
 * A single shared instance sends particle streams from a world position to UI targets: the score,
 * and the HP and mana bars of two players. Each public Start method picks a target pair and a
 * colour and runs FlowParticles on the current system. It then advances the index round-robin, so
 * overlapping flows use different particle systems. FlowParticles sizes the emission, attaches the
 * attractor to a local target object and moves that object onto the UI target every frame. It
 * stops after the system's duration or when the mission ends. With low-performance settings on, no
 * particles are shown.
 */
using UnityEngine;
using System.Collections;

public class StarFlow : MonoBehaviour {

    public static StarFlow SF;
    public ParticleSystem[] StarFlowParticleSystem; // for looping through the amount
    
    int ParticleSystemIndex;

    public GameObject ScoreUIAsTarget;
    public GameObject HPBarAsTarget;
    public GameObject ManaBarAsTarget;
    public GameObject HPBarAsTargetP2;
    public GameObject ManaBarAsTargetP2;


    
    /// <summary>
    /// These local targets are what the attractor pulls toward; FlowParticles keeps moving each one
    /// onto its matching AsTarget object.
    /// </summary>
    public GameObject ScoreTarget;
    public GameObject HPTarget;
    public GameObject ManaTarget;
    public GameObject HPTarget2;
    public GameObject ManaTarget2;

    public Color ScoreColor;
    public Color HealthColor;
    public Color ManaColor;

    void Awake()
    {
        //singleton. if theres already one of this instance destroy this one
        if (SF != null)
        {
            // Destroy(this) removes only this component, and the emission loop below still runs
            // for the duplicate.
            Destroy(this);
        }
        else
        {
            SF = this;
        }
        
        for(int currentParticleSystem = 0; currentParticleSystem < StarFlowParticleSystem.Length; currentParticleSystem++)
        {
           // Emission stays off until a flow starts.
           StarFlowParticleSystem[currentParticleSystem].enableEmission = false;       
        }
    }

    IEnumerator FlowParticles(int particlesIndex, Vector3 sourcePos, GameObject target, GameObject localTarget, int particleAmount, Color particlesColor)
    {
        
        if (!GameMaster.GM.GetLowPerformanceSettingsOn())
        {
            // The amount is capped at 4000, divided by 8 with integer division, and raised to at
            // least 5. So 4000 becomes 500, 100 becomes 12, and 20 becomes 5.
            if (particleAmount > 4000)   particleAmount = 4000;              
           
            particleAmount = particleAmount / 8;
            if (particleAmount < 5)   particleAmount = 5;
            
                float StartTime = Time.time;
                float Seconds = StarFlowParticleSystem[particlesIndex].duration;

                StarFlowParticleSystem[particlesIndex].GetComponent<ParticlesAttractNormalTime>().SetMagnetTransform(localTarget.transform);
                StarFlowParticleSystem[particlesIndex].startColor = particlesColor;
                // Divides the amount by the duration in seconds. For example, 500 particles over a
                // 2 second duration gives an emission rate and particle cap of 250.
                StarFlowParticleSystem[particlesIndex].emissionRate = Mathf.RoundToInt(particleAmount / Seconds);
                StarFlowParticleSystem[particlesIndex].maxParticles = Mathf.RoundToInt(particleAmount / Seconds); // small particle amount for each system because they loop

                
                StarFlowParticleSystem[particlesIndex].transform.position = sourcePos;


                StarFlowParticleSystem[particlesIndex].enableEmission = true;
            StarFlowParticleSystem[particlesIndex].Play();

            // The UI target can move, so the local magnet follows it every frame.
            while (Time.time < (StartTime + Seconds) && !GameMaster.GM.GetMissionEnded())
            {
                localTarget.transform.position = target.transform.position;
                yield return null;
            }

            StarFlowParticleSystem[particlesIndex].enableEmission = false;
            StarFlowParticleSystem[particlesIndex].Stop();
        }
    }

    public void StartStarFlowToScoreUI(Vector3 sourcePosition, int particleAmount)
    {
        StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, ScoreUIAsTarget, ScoreTarget, particleAmount, ScoreColor));

        // Round-robin advance: with 4 systems the index goes 0, 1, 2, 3, then back to 0.
        ParticleSystemIndex += (ParticleSystemIndex >= (StarFlowParticleSystem.Length-1)) ? -ParticleSystemIndex : 1;
    }

    public void StartStarFlowVS(Vector3 sourcePosition, int particleAmount, string deadPlayerTag)
    {
        // A dead player tagged "Player" sends the flow to player 2's HP bar; any other tag sends
        // it to player 1's.
        if(deadPlayerTag == "Player")
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, HPBarAsTargetP2, HPTarget2, particleAmount, ScoreColor));
        }
        else
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, HPBarAsTarget, HPTarget, particleAmount, ScoreColor));
        }
        
        ParticleSystemIndex += (ParticleSystemIndex >= (StarFlowParticleSystem.Length - 1)) ? -ParticleSystemIndex : 1;     
    }

    public void StartHealthFlowToHPBar(Vector3 sourcePosition, int particleAmount, int collectingPlayerNumber)
    {
        // Player number 1 uses player 1's bar; any other number uses player 2's.
        if(collectingPlayerNumber == 1)
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, HPBarAsTarget, HPTarget, particleAmount, HealthColor));
        }
        else
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, HPBarAsTargetP2, HPTarget2, particleAmount, HealthColor));
        }

        ParticleSystemIndex += (ParticleSystemIndex >= (StarFlowParticleSystem.Length - 1)) ? -ParticleSystemIndex : 1;
    }

    public void StartManaFlowToManaBar(Vector3 sourcePosition, int particleAmount, int collectingPlayerNumber)
    {
        if (collectingPlayerNumber == 1)
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, ManaBarAsTarget, ManaTarget, particleAmount, ManaColor));
        }
        else
        {
            StartCoroutine(FlowParticles(ParticleSystemIndex, sourcePosition, ManaBarAsTargetP2, ManaTarget2, particleAmount, ManaColor));
        }


        ParticleSystemIndex += (ParticleSystemIndex >= (StarFlowParticleSystem.Length - 1)) ? -ParticleSystemIndex : 1;
    }
}
