/*
 * Loads phase settings from XML into a PhaseController: each child of the container's "Phases"
 * element is handed to ParsePhaseElement, which finds or creates the phase by its Number attribute
 * and sets its type from the PhaseType text.
 */
using System;
using System.Xml.Linq;
using Controllers;
using App.Routing;
using Signals3;

namespace PhaseReading
{
    //Phases
    public static class PhaseReader
    {
        public static void ReadPhases(PhaseController a, XContainer b)
        {
            XElement c = b.Element("Phases");
            // With no "Phases" element, nothing is read and existing phases stay unchanged.
            if ((c != null))
            {
                foreach (XElement d in c.Elements())
                {
                    PhaseReader.ParsePhaseElement(a, d);
                }
            }
        }

        private static void ParsePhaseElement(PhaseController a, XElement b)
        {
            // A missing Number attribute yields null, which Convert.ToInt32 turns into 0.
            int c = Convert.ToInt32(b.Attribute("Number")?.Value);
            SignalPhase d = a.Phases.GetOrCreateStop(c);
            XElement e = b.Element("PhaseType");
            // A missing PhaseType element, or text naming no enum member, throws.
            d.PhaseType = ((SignalPhase.ePhaseType)(Enum.Parse(typeof(SignalPhase.ePhaseType), e.Value)));
        }
    }
}
