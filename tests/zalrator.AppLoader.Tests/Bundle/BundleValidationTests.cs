using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reflection;
using zalrator.AppLoader.Services;
using Xunit;

namespace zalrator.AppLoader.Tests.Bundle
{
    /// <summary>
    /// BundleViewModel's path rule. The view model holds a WPF window, so under Mono its type is
    /// reached by name and its BundlePath attributes are run as ValidationTemplate runs them.
    /// </summary>
    public class BundleValidationTests
    {
        [Theory]
        [InlineData("/tmp/App.zip", "Only '.bundle.zip' is allowed.")]
        [InlineData("", "Only '.bundle.zip' is allowed.")]
        [InlineData("/tmp/App-1.0.Bundle.Zip ", "")]
        public void BundlePathReportsItsMessageUnlessItEndsInBundleZip(string path, string error)
        {
            var property = typeof(Values).Assembly.GetType("zalrator.AppLoader.ViewModels.BundleViewModel", true).GetProperty("BundlePath");
            var results = new List<ValidationResult>();
            var context = new ValidationContext(new object()) { MemberName = property.Name };

            Validator.TryValidateValue(path, context, results, property.GetCustomAttributes<ValidationAttribute>());

            Assert.Equal(error, string.Join("\n", results.Select(r => r.ErrorMessage)));
            Assert.All(results, r => Assert.Equal(new[] { "BundlePath" }, r.MemberNames));
        }
    }
}
