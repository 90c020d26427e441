/*
 * Models a numbered signal phase with a type and a list of document parts taking part in it.
 * Numbers are shown as letter codes and parsed back, parts are checked against the type on entry,
 * and the type can change only while the list is empty. NotifyParticipants hands the phase to each
 * part and then raises a changed event held in one static field shared by all phases.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using App.Routing;
using Controllers;
using Documents;
using PedestrianCrossings;
using TrafficSignals;

namespace Signals3
{
    [DebuggerDisplay("{GetDebuggerDisplay(),nq}")]
    public class SignalPhase
    {
        private int _phaseNo;
        private readonly StopCollection _collection;
        private ePhaseType _phaseType;
        private readonly List<IDocumentPart> _participants;

        /// <summary>
        /// Numbers 1 to 26 add 64 to reach 'A' to 'Z'; larger numbers use two letters in base 26
        /// with no zero digit.
        /// </summary>
        private static string FormatLetter(int i)
        {
            string letter;
            if (i <= 26 && i >= 1)
            {
                letter = Convert.ToChar(i + 64).ToString();
                return letter;
            }

            // For 28, (27 / 26) + 64 gives 'A' and (27 % 26) + 65 gives 'B', so the code is "AB".
            var firstLetter = Convert.ToChar(((i - 1) / 26) + 64);
            var secondLetter = Convert.ToChar(((i - 1) % 26) + 65);

            return firstLetter + secondLetter.ToString();

        }

        /// <summary>
        /// Reverses FormatLetter after trimming and upper-casing, so " ab " gives 1 * 26 + 2 = 28;
        /// input must be a string, and other lengths or non-letters return -1.
        /// </summary>
        internal static int ParseLetterIndex(object input)
        {
            var number = -1;
            var text = ((string)input).Trim().ToUpper();

            switch (text.Length)
            {
                case 1:
                    {
                        var letter = text[0];
                        if (letter >= 'A' && letter <= 'Z')
                            number = letter - 65 + 1;
                        break;
                    }
                case 2:
                    {
                        var firstLetter = text[0];
                        var secondLetter = text[1];
                        if (firstLetter >= 'A' && firstLetter <= 'Z' && secondLetter >= 'A' && secondLetter <= 'Z')
                            number = ((firstLetter - 65 + 1) * 26) + (secondLetter - 65 + 1);
                        break;
                    }
            }

            return number;
        }

        private static EventHandler<SignalPhase> _changed;

        /// <summary>
        /// Combines the handler with a snapshot and swaps it in only if the field still holds that
        /// snapshot; if another thread changed it first, CompareExchange returns the newer value
        /// and the loop retries, so no concurrent subscription is lost.
        /// </summary>
        public static void AddChanged(EventHandler<SignalPhase> value)
        {
            var subscribers = _changed;
            EventHandler<SignalPhase> grandSubscriber;
            do
            {
                grandSubscriber = subscribers;
                var comparand = grandSubscriber + value;
                subscribers =
                    System.Threading.Interlocked.CompareExchange(ref _changed, comparand,
                        grandSubscriber);
            } while ((object)subscribers != grandSubscriber);
        }

        /// <summary>
        /// Same retry loop as AddChanged, removing instead; removing a handler that is not
        /// subscribed leaves the list unchanged.
        /// </summary>
        public static void RemoveChanged(EventHandler<SignalPhase> value)
        {
            var subscribers = _changed;
            EventHandler<SignalPhase> grandSubscriber;
            do
            {
                grandSubscriber = subscribers;
                var comparand = grandSubscriber - value;
                subscribers = System.Threading.Interlocked.CompareExchange(ref _changed, comparand, grandSubscriber);
            } while ((object)subscribers != grandSubscriber);
        }

        public static void RaiseChanged(object sender, object e)
        {
            // Reading the field once means a removal on another thread after the null check cannot
            // make this call fail; e must be a SignalPhase or null, or the cast throws.
            var handler = _changed;
            handler?.Invoke(sender, (SignalPhase)e);
        }

        /// <summary>
        /// A new phase starts as FullGreen with no participants, so its type can still be set
        /// freely.
        /// </summary>
        public SignalPhase(StopCollection collection, int phaseNo)
        {
            _phaseNo = phaseNo;
            _collection = collection;
            _participants = new List<IDocumentPart>();
            _phaseType = ePhaseType.FullGreen;
        }

        public int GetNumber()
        {
            return _phaseNo;
        }

        public StopCollection GetCollection()
        {
            return _collection;
        }

        /// <summary>
        /// Casts the collection's owner, so this throws if that owner is not a PhaseController.
        /// </summary>
        public PhaseController GetController()
        {
            return (PhaseController)_collection.GetOwner();
        }

        public string PhaseLetter => FormatLetter(_phaseNo);

        public ePhaseType PhaseType
        {
            get { return _phaseType; }
            set
            {
                // Setting the current type again always succeeds; any other value is refused once
                // a participant is attached.
                if (!IsActiveAs(value))
                {
                    throw new InvalidOperationException("The phase type cannot be changed.");
                }

                _phaseType = value;
            }
        }

        public string DescribePhaseType()
        {
            switch (_phaseType)
            {
                case ePhaseType.FullGreen:
                    return "Green";
                case ePhaseType.Pedestrian:
                    return "Pedestrian";
                case ePhaseType.FilterArrow:
                    return "Filter Arrow";
                case ePhaseType.IndicativeArrow:
                    return "Indicative Arrow";
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        public bool IsNotPedestrian()
        {
            return _phaseType != ePhaseType.Pedestrian;
        }

        public bool IsPedestrian()
        {
            return _phaseType == ePhaseType.Pedestrian;
        }

        public bool IsArrowPhase()
        {
            return _phaseType == ePhaseType.FilterArrow || _phaseType == ePhaseType.IndicativeArrow;
        }

        public bool IsFullGreen()
        {
            return _phaseType == ePhaseType.FullGreen;
        }

        public bool IsActiveAs(ePhaseType proposedNewValue)
        {
            if (_phaseType == proposedNewValue)
                return true;

            return _participants.Count == 0;
        }

        public void SetNumber(int phaseNo)
        {
            _phaseNo = phaseNo;
        }

        /// <summary>
        /// Non-pedestrian phases turn away PedCrossing parts and pedestrian phases turn away
        /// SignalLane parts; other parts are accepted under every type, and a part already present
        /// is not checked for.
        /// </summary>
        public bool TryAddParticipant(IDocumentPart part)
        {
            if (IsNotPedestrian() && part is PedCrossing)
                return false;
            if (IsPedestrian() && part is SignalLane)
                return false;
            _participants.Add(part);
            return true;
        }

        /// <summary>
        /// List.Remove drops only the first match and does nothing when the part is absent.
        /// </summary>
        public void RemoveParticipant(IDocumentPart part)
        {
            _participants.Remove(part);
        }

        /// <summary>
        /// Parts are processed in the order they were added, then the shared event fires with a
        /// null sender and this phase as the argument.
        /// </summary>
        public void NotifyParticipants()
        {
            foreach (var part in _participants)
            {
                part.Process(this);
            }

            RaiseChanged(null, this);
        }

        /// <summary>
        /// Returns the same list the phase uses, not a copy.
        /// </summary>
        public List<IDocumentPart> GetParticipants()
        {
            return _participants;
        }

        public int GetParticipantCount()
        {
            return _participants.Count;
        }

        /// <summary>
        /// The count labelled Lanes covers every participant, crossings included.
        /// </summary>
        private string GetDebuggerDisplay()
        {
            return string.Format("Phase: {0}, Type: {1}, Lanes: {2}", _phaseNo, _phaseType, _participants.Count);
        }

        public enum ePhaseType
        {
            FullGreen = 0,
            Pedestrian = 1,
            FilterArrow = 2,
            IndicativeArrow = 3
        }
    }
}
