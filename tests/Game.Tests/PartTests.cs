/*
 * Checks that Part.getPartName maps each of the four listed parts to a PartBase subclass in
 * PartBase's assembly, and maps Invalid to an empty string.
 */
using System;
using Xunit;

public class PartTests
{
	[Fact]
	public void EveryPartNamesAPartClassAndInvalidNone()
	{
		foreach (ePart part in new[] { ePart.Logo, ePart.Title, ePart.MainStage, ePart.Result }) {
			Type type = typeof(PartBase).Assembly.GetType(Part.getPartName(part));
			Assert.True(type != null && type.IsSubclassOf(typeof(PartBase)), part + " has no part class");
		}
		Assert.Equal(string.Empty, Part.getPartName(ePart.Invalid));
	}
}
