/*
 * User is a per-player MonoBehaviour that registers itself in Game.User under its Index during
 * Awake and owns a UserInput. UserInput holds input contexts and devices, and hands each declared
 * context the current input provider. The User's Start calls Init to initialise the contexts, and
 * its Update ticks them every frame. Users maps player indices to User instances and returns null
 * for indices that have none.
 */
using Engine.Input;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Engine.Core
{
    public class User : MonoBehaviour
    {
        public int Index;
        public UserInput Input;

        protected virtual void Awake()
        {
            // Input is created in Awake, so it exists before any Start runs. Only contexts
            // declared before this User's Start are initialised by Init.
            Input = new UserInput();
            // AllocateUser overwrites, so a later User with the same Index replaces the earlier
            // one.
            Game.User.AllocateUser(Index, this);
        }

        void Start()
        {
            Input.Init();
        }

        public void Update()
        {
            Input.Update();
        }
    }

    public class Users : IEnumerable<User>
    {
        private Dictionary<int, User> m_players = new Dictionary<int, User>();

        public User this[int userNo]
        {
            get { return User(userNo); }
            set { AllocateUser(userNo, value); }
        }

        public User User(int userNo)
        {
            // An unallocated index returns null rather than throwing.
            if(m_players.ContainsKey(userNo) == true)
                return m_players[userNo];

            return null;
        }

        public void AllocateUser(int userNo, User player)
        {
            m_players[userNo] = player;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public IEnumerator<User> GetEnumerator()
        {
            return m_players.Values.GetEnumerator();
        }
    }

    public class UserInput
    {
        private IInputProvider m_inputProvider = null;

        public InputDeviceProvider Devices = new InputDeviceProvider();
        public readonly InputDeviceProvider Default;

        private InputContextDictionary m_contexts = new InputContextDictionary();

        public IInputProvider Provider
        {
            get { return m_inputProvider; }
            set
            {
                // Setting the provider pushes it to every context already declared. Contexts
                // declared later get it in DeclareContext.
                m_inputProvider = value;
                foreach (IInputContext context in m_contexts)
                {
                    context.InputProvider = m_inputProvider;
                }
            }
        }

        public T Device<T>() where T : IDevice
        {
            return Devices.Device<T>();
        }

        public T Context<T>() where T : IInputContext
        {
            return m_contexts.GetContext<T>();
        }

        public void DeclareContext<T>(T inputContext) where T : IInputContext
        {
            // The provider is null if a context is declared before Provider is set, and the setter
            // updates it later.
            inputContext.InputProvider = m_inputProvider;
            m_contexts.AddContext<T>(inputContext);
        }

        public void Init()
        {            
            foreach (IInputContext context in m_contexts)
            {
                context.Initialise();
            }
        }

        public void Update()
        {            
            foreach (IInputContext context in m_contexts)
            {
                context.Update();
            }
        }
    }
}
