/*
 * Base for constructed commands; it keeps the execute manager given at construction, an execute
 * list that starts empty, and a flag that starts false.
 */
using System;
using NCLiteCore.ExecuteManager;
using Utilities;

namespace NCLiteCore.Commands.ConstructedFeature
{
    /// <summary>
    /// Construct command base holding an execute manager and an execute list.
    /// </summary>
    public abstract class ConstructCommandFeature : ConstructCommand
    {
        protected bool m_setG68Completed = false;

        protected ExecuteManagerClass m_executeManager;
        protected ExecuteList m_executeList = new ExecuteList(0);

        public ConstructCommandFeature(ref ExecuteManagerClass executeManager, Int32 commandID, TipObject tip)
            :base(commandID, tip)
        {
            // Keeps the caller's manager reference.
            m_executeManager = executeManager;
        }
    }
}
