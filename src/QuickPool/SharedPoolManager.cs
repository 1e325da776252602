/*
 * Pool options for the kind of object held, despawning by deactivating or by moving, and bit flags
 * for component handling.
 */
using System;
using UnityEngine;

namespace QuickPool {
    public enum PoolType {
        GameObject
        , AudioSource
        , ParticleSystem
    }

    public enum DespawnMode {
        Deactivate
        , Move
    }

    /// <summary>
    /// The bits combine, so playOnSpawn | stopOnDespawn equals 3.
    /// </summary>
    [System.Flags]
    public enum ComponentHandlingType {
        playOnSpawn = 1
        , stopOnDespawn = 2
    }

}
