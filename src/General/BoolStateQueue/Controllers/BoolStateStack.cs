/*
 * Keeps a stack of boolean states whose bottom entry, the initial state, is never removed.
 * CurrentState always mirrors the top of the stack.
 */
using System.Collections.Generic;
using General.BoolStateQueue.Interfaces;

namespace General.BoolStateQueue.Controllers
{
    public class BoolStateStack : IBoolStateStack
    {
        private readonly Stack<bool> _states;

        public BoolStateStack(bool initialState)
        {
            _states = new Stack<bool>();

            Push(initialState);
        }

        public bool CurrentState { get; private set; }

        public void Push(bool state)
        {
            _states.Push(state);
            CurrentState = state;
        }

        /// <summary>
        /// When only the initial state is left, returns it without popping; otherwise pops and
        /// returns the new top.
        /// </summary>
        public bool Pop()
        {
            if (_states.Count == 1)
            {
                return _states.Peek();
            }

            _states.Pop();

            CurrentState = _states.Peek();
            return CurrentState;
        }
        
        /// <summary>
        /// Drops every pushed state, leaving only the initial one.
        /// </summary>
        public void CleanUp()
        {
            while (_states.Count > 1)
            {
                _states.Pop();
            }

            CurrentState = _states.Peek();
        }
    }
}
