using System.ComponentModel;

namespace System.ComponentModel.DataAnnotations
{
    /// <summary>
    /// ValidationTemplate Extension
    /// </summary>
    public static class ValidationTemplateExtension
    {
        /// <summary>
        /// Return true if NotifyPropertyChanged do not have any error
        /// </summary>
        /// <param name="notify"></param>
        /// <returns></returns>
        public static bool HasNotErrors(this INotifyPropertyChanged notify)
        {
            // This is the inverse of HasErrors, so it returns true for objects without
            // INotifyDataErrorInfo.
            return !notify.HasErrors();
        }

        /// <summary>
        /// Return true if NotifyPropertyChanged have any error
        /// </summary>
        /// <param name="notify"></param>
        /// <returns></returns>
        public static bool HasErrors(this INotifyPropertyChanged notify)
        {
            // Objects that do not implement INotifyDataErrorInfo count as error-free, not as
            // failing.
            if (!(notify is INotifyDataErrorInfo notifyDataErrorInfo))
                return false;

            return notifyDataErrorInfo.HasErrors;
        }

        /// <summary>
        /// Return IDataErrorInfo if NotifyPropertyChanged implements ValidationTemplate
        /// </summary>
        /// <param name="notify"></param>
        /// <returns></returns>
        public static IDataErrorInfo GetDataErrorInfo(this INotifyPropertyChanged notify)
        {
            // Any IDataErrorInfo implementation is returned, not only ValidationTemplate;
            // otherwise the result is null rather than an exception.
            if (notify is IDataErrorInfo dataErrorInfo)
                return dataErrorInfo;

            return null;
        }

        /// <summary>
        /// Return INotifyDataErrorInfo if NotifyPropertyChanged implements ValidationTemplate
        /// </summary>
        /// <param name="notify"></param>
        /// <returns></returns>
        public static INotifyDataErrorInfo GetNotifyDataErrorInfo(this INotifyPropertyChanged notify)
        {
            // Returns null instead of throwing when the object lacks INotifyDataErrorInfo, so
            // callers must check the result.
            if (notify is INotifyDataErrorInfo notifyDataErrorInfo)
                return notifyDataErrorInfo;

            return null;
        }
    }
}
