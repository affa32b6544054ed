/*
 * Ties the camera, UI and LevelManager together. StartGame and Restart pull the camera in and
 * start or restart the level, while GameOver pushes it back out and shows the game-over screen. It
 * also keeps a registry of IGameBehaviour objects. While the looping flag is set, registrations
 * and removals are queued, and DelayedRegister applies them once the flag is clear.
 */
using System.Collections.Generic;
using Extension.Pool;
using GameLogic;
using UnityEngine;

namespace GameLogic
{
    public class Game : MonoSingleton<Game>
    {
        private LevelManager _levelManager;

        public bool IsPlaying
        {
            // This reads the LevelManager fetched in Awake, so it is only valid after Awake.
            get { return _levelManager.LevelState == LevelManager.ELevelState.Playing; }
        }

        private bool _loopingThroughGameBehaviours;

        private List<IGameBehaviour> _gameBehaviours = new List<IGameBehaviour>();

        private List<IGameBehaviour> _gamebehavioursToUnregister = new List<IGameBehaviour>();

        private List<IGameBehaviour> _gamebehavioursToRegister = new List<IGameBehaviour>();

        void Awake()
        {
            // If no LevelManager is in the scene, Instance logs an error and returns null, and
            // later level calls then fail.
            _levelManager = LevelManager.Instance;
        }

        public void FirstLoadGame()
        {
            _levelManager.LoadLevel();
        }
        public void StartGame()
        {
            FightCamera.Instance.MoveToNearPos();
            UIManager.Instance.Open(GameUI.NAME);
            UIManager.Instance.Close(GameOverUI.NAME);
            _levelManager.StartLevel();
        }

        public void GameOver()
        {
            FightCamera.Instance.MoveToFarPos();
            UIManager.Instance.Open(GameOverUI.NAME);
        }

        public void SkipLevel()
        {
            _levelManager.SkipLevel();
        }

        public void Restart()
        {
            FightCamera.Instance.MoveToNearPos();
            _levelManager.RestartLevel();
        }

        public void Register(IGameBehaviour gameBehaviour)
        {
            // Changing the list while a loop walks it would break a foreach, so the change waits
            // in a queue.
            if (_loopingThroughGameBehaviours)
            {
                _gamebehavioursToRegister.Add(gameBehaviour);
                return;
            }

            _gameBehaviours.Add(gameBehaviour);
        }

        public void Unregister(IGameBehaviour gameBehaviour)
        {
            if (_loopingThroughGameBehaviours)
            {
                _gamebehavioursToUnregister.Add(gameBehaviour);
                return;
            }

            _gameBehaviours.Remove(gameBehaviour);
        }

        private void DelayedRegister()
        {
            if (_loopingThroughGameBehaviours)
            {
                return;
            }

            // Queued additions run before queued removals, so an object that is both registered
            // and unregistered during one loop ends up absent.
            foreach (IGameBehaviour gameBehaviour in _gamebehavioursToRegister)
            {
                _gameBehaviours.Add(gameBehaviour);
            }
            _gamebehavioursToRegister.Clear();

            foreach (IGameBehaviour gameBehaviour in _gamebehavioursToUnregister)
            {
                _gameBehaviours.Remove(gameBehaviour);
            }
            _gamebehavioursToUnregister.Clear();

        }

    }
}
