/*
 * Holds one StopCollection, built in the constructor with this controller passed in.
 */
using App.Routing;

namespace Controllers
{
    public class PhaseController
    {
        public PhaseController()
        {
            Phases = new StopCollection(this);
        }

        public StopCollection Phases { get; }
    }
}
