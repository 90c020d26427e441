using System.Xml.Linq;
using Controllers;
using App.Routing;
using Signals3;

namespace PhaseWriting
{
    //Phases
    public static class PhaseWriter
    {
        public static XElement SerializePhases(PhaseController a)
        {
            // The outer element carries the name the project reader looks the phases up by; the
            // phases are wrapped in a second "Phases" element, the one ReadPhases looks for inside
            // the container it is given.
            XElement b = new XElement(Resources3.ResourceStrings.xhw(52866));
            b.Add(PhaseWriter.ConvertPhases(a.Phases));
            return b;
        }

        private static XElement ConvertPhases(StopCollection a)
        {
            XElement b = new XElement("Phases");
            foreach (SignalPhase c in a)
            {
                XElement d = PhaseWriter.BuildPhaseItem(c);
                b.Add(d);
            }

            return b;
        }

        private static XElement BuildPhaseItem(SignalPhase a)
        {
            XElement b = new XElement("Phase");
            // The number and type are written as text so the reader can turn them back with
            // Convert.ToInt32 and Enum.Parse.
            b.Add(new XAttribute("Number", a.GetNumber().ToString()));
            b.Add(new XElement("PhaseType", a.PhaseType.ToString()));
            return b;
        }
    }
}
