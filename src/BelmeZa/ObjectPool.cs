using System.Collections.Generic;
using System;

namespace BelmeZa
{
    /// <summary>
    /// An object pool to take and return objects that already have been instanciated before by the use of the given factory method (or parameterless constructor).
    /// </summary>
    /// <typeparam name="TPooledClass">The type of object to pool. This is a class with "new()" capability.</typeparam>
    public class ObjectPool<TPooledClass> where TPooledClass : class,new()
    {
        /// <summary>
        /// Stays null when a constructor without a factory is used; Take then falls back to new
        /// TPooledClass().
        /// </summary>
        private readonly Func<TPooledClass> m_FactoryMethod;
        private readonly List<TPooledClass> m_Pool;


        /// <summary>
        /// Create an empty pool using the parameterless constructor stored in "new()" restriction for type.
        /// </summary>
        public ObjectPool() {
            this.m_Pool = new List<TPooledClass>();
        }

        /// <summary>
        /// Create a pool with the given initial quantity and using parameterless constructor stored in "new()" restriction for type.
        /// </summary>
        /// <param name="aInitialQty">Intial quantity of type to pool, because why not.</param>
        public ObjectPool(int aInitialQty) {
            this.m_Pool = new List<TPooledClass>(aInitialQty);
            // A negative aInitialQty already fails in the List constructor, before this loop runs.
            for (int vI = 0; vI < aInitialQty; vI++) {
                this.m_Pool.Add(new TPooledClass());
            }
        }

        /// <summary>
        /// Create a pool with the given initial quantity and the given factory method capable of creating new instance of object in pool.
        /// </summary>
        /// <param name="aInitialQty">Intial quantity of type to pool, because why not.</param>
        /// <param name="aFactoryMethod">Action to perform to create new initial objects.</param>
        public ObjectPool(int aInitialQty, Func<TPooledClass> aFactoryMethod) {
            if(aFactoryMethod == null){
                throw new ArgumentNullException("aFactoryMethod", "If no factory method is provided, use constructor ObjectPool(int aInitialQty) instead.");
            }
            this.m_Pool = new List<TPooledClass>(aInitialQty);
            this.m_FactoryMethod = aFactoryMethod;
            for (int vI = 0; vI < aInitialQty; vI++) {
                this.m_Pool.Add(m_FactoryMethod());
            }
        }

        /// <summary>
        /// Provides the an object from the pool. if the pool is empty a new instance is created (either by the factory method or with parameterless construcor depending on the constructor used).
        /// </summary>
        /// <returns>An instance of the pooled type.</returns>
        public TPooledClass Take() {
            // Objects are handed out from the end, so the most recently returned object is reused
            // first.
            int size = this.m_Pool.Count;
            if (size > 0) {
                var vPooledObject = m_Pool[size-1]; //NOTE: taking the last element is cheaper than taking the first.
                m_Pool.RemoveAt(m_Pool.Count-1);//NOTE: removing the last element avoids shifting the list.
                return vPooledObject;
            }
            // An empty pool never fails: it builds a new object, so callers always get a non-null
            // instance.
            if(m_FactoryMethod!=null){
                return m_FactoryMethod();
            }
            return new TPooledClass();
        }

        /// <summary>
        /// Returns the object to the pool.
        /// </summary>
        /// <param name="vObject">Pooled object to return.</param>
        public void Put(TPooledClass vObject) {
            // Contains stops the same object from being returned twice and later handed to two
            // callers; this check walks the whole list, so Put costs time in proportion to the
            // pool size. Objects are stored as they are, with no reset, so callers must clear
            // state themselves, as Messenger does with Clear before each use.
            if (!this.m_Pool.Contains(vObject))
                this.m_Pool.Add(vObject);
        }
    }
}
