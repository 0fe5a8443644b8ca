/*
 * Abstract base for objects that hold Model references: subclasses collect them, return them as a
 * list, and implement their own deletion.
 */
using System.Collections.Generic;

namespace CoreFramework.Internal
{
    public abstract class ModelReferencer
    {
        public abstract void Delete();
        internal abstract List<Model> GetReferences();
        internal abstract void CollectReferences();
    }
}
