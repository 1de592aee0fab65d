// Stand-in for the device's Xamarin.Forms platform: what a page asked to show as an alert,
// action sheet or prompt, handed to HeadlessPlatform.Answer.
using System.Collections.Generic;

namespace Xamarin.Forms.Platform.Headless
{
    public enum DialogKind
    {
        Alert,
        ActionSheet,
        Prompt,
    }

    public class DialogRequest
    {
        public DialogKind Kind { get; set; }

        /// <summary>The page that asked.</summary>
        public Page Page { get; set; }

        public string Title { get; set; }

        public string Message { get; set; }

        /// <summary>The alert's or prompt's accept button.</summary>
        public string Accept { get; set; }

        public string Cancel { get; set; }

        public string Destruction { get; set; }

        public List<string> Buttons { get; set; }

        /// <summary>The prompt's starting text.</summary>
        public string InitialValue { get; set; }

        /// <summary>One line, e.g. "Alert: title | message [OK/Cancel]".</summary>
        public override string ToString()
        {
            var buttons = new List<string>();
            if (Buttons != null)
            {
                buttons.AddRange(Buttons);
            }
            foreach (var button in new[] { Accept, Destruction, Cancel })
            {
                if (button != null)
                {
                    buttons.Add(button);
                }
            }
            return Kind + ": " + Title + " | " + Message + " [" + string.Join("/", buttons) + "]";
        }
    }
}
