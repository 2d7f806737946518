/*
 * Wraps an object that raises PropertyChanged and exposes its data-annotation results through both
 * WPF error interfaces. The constructor validates all properties once and subscribes to the
 * target's change event. Every later change re-runs validation of the whole object and raises
 * ErrorsChanged for each member that had or now has errors. The one results list is what
 * GetErrors, HasErrors, Error and the indexer all read.
 */
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// Template for Validate the properties
    /// </summary>
    public class ValidationTemplate : IDataErrorInfo, INotifyDataErrorInfo
    {
        private INotifyPropertyChanged Target;
        private ValidationContext ValidationContext;
        /// <summary>
        /// Holds the results of the latest full validation; it is cleared and refilled in place,
        /// never replaced.
        /// </summary>
        private List<ValidationResult> ValidationResults;

        /// <summary>
        /// ValidationTemplate
        /// </summary>
        /// <param name="target"></param>
        public ValidationTemplate(INotifyPropertyChanged target)
        {
            Target = target;
            ValidationContext = new ValidationContext(target, null, null);
            ValidationResults = new List<ValidationResult>();

            // The final true validates all properties, not only Required ones; without this first
            // pass HasErrors would stay false until the first change.
            Validator.TryValidateObject(target, ValidationContext, ValidationResults, true);

            target.PropertyChanged += Target_PropertyChanged;
        }

        private void Target_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            var members = new HashSet<string>(ValidationResults.SelectMany(c => c.MemberNames));
            ValidationResults.Clear();
            // The whole object is revalidated whatever property e names, so a rule that reads
            // another property is refreshed too.
            Validator.TryValidateObject(Target, ValidationContext, ValidationResults, true);

            // The set keeps each member name once, so a member with several results raises one
            // event; members that had errors before are included, so a fixed member is told too.
            members.UnionWith(ValidationResults.SelectMany(c => c.MemberNames));
            foreach (var p in members)
            {
                OnErrorsChanged(p);
            }
        }

        /// <inheritdoc/>
        public IEnumerable GetErrors(string propertyName)
        {
            // Deferred LINQ: the sequence reflects the list when it is enumerated, not when
            // GetErrors was called.
            return ValidationResults
                .Where(c => c.MemberNames.Contains(propertyName))
                .Select(c => c.ErrorMessage);
        }

        /// <inheritdoc/>
        public bool HasErrors => ValidationResults.Count > 0;

        /// <inheritdoc/>
        public string Error
        {
            get
            {
                // Joins every message, one per line, whatever member it belongs to; an empty
                // string when nothing failed.
                var results = ValidationResults.Select(c => c.ErrorMessage).ToArray();
                return string.Join(Environment.NewLine, results);
            }
        }

        /// <inheritdoc/>
        public string this[string propertyName]
        {
            get
            {
                // Same filter as GetErrors but materialised and joined; an empty string means this
                // property has no error.
                var results = ValidationResults
                    .Where(c => c.MemberNames.Contains(propertyName))
                    .Select(c => c.ErrorMessage).ToArray();
                return string.Join(Environment.NewLine, results);
            }
        }

        /// <summary>
        /// ErrorsChanged
        /// </summary>
        public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;
        /// <summary>
        /// OnErrorsChanged
        /// </summary>
        /// <param name="propertyName"></param>
        private void OnErrorsChanged(string propertyName)
        {
            // The null-conditional skips raising when nothing is subscribed.
            ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
        }
    }
}
