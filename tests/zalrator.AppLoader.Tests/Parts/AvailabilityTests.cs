/*
 * Creates each ribbon availability class from its assembly-qualified name and asks it whether a
 * command is available. It asks once with no active document, once with a document wrapper holding
 * null, once with a project and once with a family document. Both empty cases must give the same
 * answer.
 */
using System;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

namespace zalrator.AppLoader.Tests.Parts
{
    /// <summary>
    /// The ribbon's availability classes, created from their class names as Revit creates them.
    /// </summary>
    public class AvailabilityTests
    {
        [Theory]
        [InlineData("zalrator.AppLoader.Revit.Availability", true, true, true)]
        [InlineData("zalrator.AppLoader.Revit.AvailabilityFamily", false, false, true)]
        [InlineData("zalrator.AppLoader.Revit.AvailabilityAlways", true, true, true)]
        [InlineData("zalrator.AppLoader.Revit.AvailabilityProject", false, true, false)]
        public void AnswersForNoProjectAndFamilyDocument(string className, bool none, bool project, bool family)
        {
            // `throwOnError` is true, so a renamed class fails here with a clear exception rather
            // than a null type.
            var type = Type.GetType(className + ", zalrator.AppLoader", true);
            // Passing `nonPublic: true` lets `Activator` use a non-public parameterless
            // constructor as well.
            var availability = (IExternalCommandAvailability)Activator.CreateInstance(type, true);
            var uiapp = new UIApplication(new Autodesk.Revit.ApplicationServices.Application());
            // Swaps the active document on one `UIApplication` and asks the same availability
            // instance each time.
            bool Ask(UIDocument document)
            {
                uiapp.ActiveUIDocument = document;
                return availability.IsCommandAvailable(uiapp, new CategorySet());
            }

            Assert.Equal(none, Ask(null));
            Assert.Equal(none, Ask(new UIDocument(null)));
            Assert.Equal(project, Ask(new UIDocument(new Document(false))));
            // `Document(true)` is the family case and `Document(false)` the project case, going by
            // the columns they are checked against.
            Assert.Equal(family, Ask(new UIDocument(new Document(true))));
        }
    }
}
