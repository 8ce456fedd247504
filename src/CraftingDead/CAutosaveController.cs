/*
 * Runs a periodic autosave as a small state machine driven by Update. StartTimer arms a countdown
 * of autoSaveTimer seconds, except in the map and POI editor modes. When the countdown reaches
 * zero, the world, the player and the NPCs are saved on three consecutive frames, one step per
 * state, and then waiting starts again. The countdown does not advance while the in-game
 * controller is paused. StopTimer clears the state and disables the component, which also stops
 * Update.
 */
using UnityEngine;
using SolvoTix;

namespace CraftingDead
{
    /// <summary>
    /// Skript pre automatické ukladanie.
    /// </summary>
    public class CAutosaveController : CMonoBehaviour
    {
        /// <summary>
        /// Each state after Waiting does one save step and moves to the next, so a full save is
        /// spread across three frames.
        /// </summary>
        private enum ESavingState
        {
            None,
            Waiting,
            World,
            Player,
            NPCs,
        }

        [SerializeField]
        [Tooltip("Po akom case sa hra bude ukladat")] private float autoSaveTimer;

        private float timer;
        private ESavingState savingState;

        private CStorage storage;
        private CWorld world;

        /// <summary>
        /// Caches storage and world from their singletons, so both must exist before this component
        /// awakes.
        /// </summary>
        private void Awake()
        {
            storage = CSingleton<CCraftingDead>.Instance.storage;
            world = CSingleton<CInGameController>.Instance.world;
        }

        public void StartTimer()
        {
            if (world.gameMode == CCraftingDead.EGameMode.EditorMap || world.gameMode == CCraftingDead.EGameMode.EditorPoi)
                return;
            timer = autoSaveTimer;
            savingState = ESavingState.Waiting;
            enabled = true;
        }

        public void StopTimer()
        {
            timer = 0;
            savingState = ESavingState.None;
            enabled = false;
        }

        private void Update()
        {
            switch (savingState)
            {
                case ESavingState.None:
                    break;
                case ESavingState.Waiting:
                    // Skips only the countdown while paused; once a save has begun, its remaining
                    // steps still run.
                    if (CSingleton<CInGameController>.Instance.paused) return;
                    timer -= Time.deltaTime;
                    if (timer <= 0)
                    {
                        // Resetting here means that with autoSaveTimer at 60, the next save starts
                        // about 60 unpaused seconds after the NPC step returns to Waiting.
                        timer = autoSaveTimer;
                        savingState = ESavingState.World;
                    }
                    break;
                case ESavingState.World:
                    // The flag passed is true unless the world was loaded with EditorLoadMap; what
                    // CStorage does with it is its own concern.
                    storage.SaveWorld(world, !world.EditorLoadMap, true);
                    savingState = ESavingState.Player;
                    break;
                case ESavingState.Player:
                    storage.SavePlayer(world.worldName, !world.EditorLoadMap, true);
                    savingState = ESavingState.NPCs;
                    break;
                case ESavingState.NPCs:
                    storage.SaveNPCs(world.worldName, !world.EditorLoadMap, true);
                    savingState = ESavingState.Waiting;
                    break;
            }
        }
    }
}
