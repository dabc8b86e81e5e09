/*
 * Runs a set of IUpdatable items as one IUpdatable: each Update first applies queued additions,
 * then queued removals, then calls Update on every item with the same dt. Add and Remove only
 * queue, so an item may call them from inside its own Update without changing the list being
 * enumerated.
 */
using System.Collections.Generic;

namespace Baccarat.Common
{
    public class Timeline : IUpdatable
    {
        /// <summary>
        /// May hold the same item more than once, and it is then updated once per copy.
        /// </summary>
        private List<IUpdatable> items;
        private List<IUpdatable> reservedToAdd;
        private List<IUpdatable> reservedToRemove;

        public Timeline()
        {
            this.items = new List<IUpdatable>();
            this.reservedToAdd = new List<IUpdatable>();
            this.reservedToRemove = new List<IUpdatable>();
        }

        public void Update( float dt )
        {
            float elapsed = dt;

            foreach (IUpdatable addItem in this.reservedToAdd)
            {
                this.items.Add( addItem );
            }

            // Removals run after additions, so an item added and removed before the same Update
            // never runs. List.Remove drops only the first copy of a duplicate.
            foreach (IUpdatable removeItem in this.reservedToRemove)
            {
                this.items.Remove( removeItem );
            }

            this.reservedToAdd.Clear();
            this.reservedToRemove.Clear();

            foreach (IUpdatable update in this.items)
            {
                update.Update( elapsed );
            }
        }

        public void Add( IUpdatable item )
        {
            this.reservedToAdd.Add( item );
        }

        public void Remove( IUpdatable item )
        {
            this.reservedToRemove.Add( item );
        }
    }
}
