/*
 * Unity component with empty startup and per-frame hooks, so it adds no behaviour.
 */
using UnityEngine;

public class CollectableStar : MonoBehaviour
{
    
        private void Start()
        {
            
        }

        private void Update()
        {
            
        }
    }
