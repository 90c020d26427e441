namespace AdvancedStopLine.Phases
{
    using App.Registry;
    using Geometry9;

    /// <summary>
    /// The phases belonging to a signal controller.
    /// </summary>
    public class PhaseCollection : ConnectionRegistry
    {
        /// <summary>
        /// The owning controller.
        /// </summary>
        private readonly SignalController controller;

        /// <summary>
        /// Initializes a new instance of the <see cref="PhaseCollection"/> class.
        /// </summary>
        /// <param name="controller">the owning controller</param>
        public PhaseCollection(SignalController controller)
        {
            // The controller is stored as given, with no null check.
            this.controller = controller;
        }

        /// <summary>
        /// Gets the owning controller.
        /// </summary>
        public SignalController GetController()
        {
            return controller;
        }
    }
}
