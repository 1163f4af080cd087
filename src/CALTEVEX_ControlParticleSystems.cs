/*
 * Singleton that shows or hides a set of particle systems, either at once or for a timed burst. If
 * none are assigned in the inspector, Start collects every ParticleSystem found on any descendant,
 * at any depth, and then hides them all. PlayParticleInTime starts a coroutine that activates and
 * plays them, waits the given number of seconds, then deactivates them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CALTEVEX_ControlParticleSystems : MonoBehaviour
{
    public static CALTEVEX_ControlParticleSystems Instance { get; private set; }
    [SerializeField] private List<ParticleSystem> objectTT;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            // A second instance destroys its whole GameObject, so Instance only ever refers to the
            // first one that woke.
            Destroy(gameObject);
        }
    }

    private void Start()
    {
        if (objectTT.Count == 0)
        {
            FindAllParticleSystems();
        }
        PlayStopParticle(false);
    }

    public void PlayStopParticle(bool isActive)
    {
        if (objectTT == null || objectTT.Count == 0)
        {
            return;
        }

        foreach (var particleSystem in objectTT)
        {
            if (isActive)
            {
                particleSystem.gameObject.SetActive(true);
                particleSystem.Play();
            }
            else
            {
                // Hiding deactivates the GameObject without calling Stop, and the next show calls
                // Play again.
                particleSystem.gameObject.SetActive(false);
            }
        }
    }

    public void PlayParticleInTime(float timeToPlay)
    {
        StartCoroutine(PlayInTime(timeToPlay));
    }

    IEnumerator PlayInTime(float timeToPlay)
    {
        PlayStopParticle(true);
        // Overlapping calls run independent coroutines, so an earlier one can hide the particles
        // while a later one is still waiting.
        yield return new WaitForSeconds(timeToPlay);
        PlayStopParticle(false);
    }

    void FindAllParticleSystems()
    {
        List<GameObject> allChildren = new List<GameObject>();
        FindAllChildren(transform, allChildren);

        if (objectTT.Count > 0)
        {
            objectTT.Clear();
        }

        foreach (GameObject child in allChildren)
        {
            ParticleSystem childParticleSystem = child.GetComponent<ParticleSystem>();
            if (childParticleSystem != null)
            {
                objectTT.Add(childParticleSystem);
            }
        }
    }

    void FindAllChildren(Transform parent, List<GameObject> allChildren)
    {
        foreach (Transform child in parent)
        {
            allChildren.Add(child.gameObject);
            FindAllChildren(child, allChildren);
        }
    }
}
