/*
 * Declares a document part that reports a label and is processed for a given signal phase.
 */
namespace Documents
{
    public interface IDocumentPart
    {
        string Label();

        void Process(Signals3.SignalPhase phase);
    }
}
