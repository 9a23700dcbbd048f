/*
 * Feeds characters one at a time to the two TextMesh Pro input validators and checks the returned
 * character, the text and the caret.
 */
using TMPro;
using Xunit;

public class ValidatorTests
{
    [Fact]
    public void DigitValidatorAddsDigitsAndMovesCaret()
    {
        // A digit is appended and moves the caret on; a letter returns char 0 and changes nothing.
        var validator = new TMP_DigitValidator();
        var text = "";
        var caret = 0;
        Assert.Equal('7', validator.Validate(ref text, ref caret, '7'));
        Assert.Equal(1, caret);
        Assert.Equal("7", text);
        Assert.Equal((char)0, validator.Validate(ref text, ref caret, 'a'));
        Assert.Equal(1, caret);
        Assert.Equal("7", text);
    }

    [Fact]
    public void PhoneValidatorFormatsTenDigitsAndKeepsFullNumber()
    {
        // Ten digits are formatted as (555) 123-4567 with the caret at 14, its end; a letter and
        // an eleventh digit leave the text unchanged.
        var validator = new TMP_PhoneNumberValidator();
        var text = "";
        var caret = 0;
        foreach (var ch in "5551234567")
            validator.Validate(ref text, ref caret, ch);
        Assert.Equal("(555) 123-4567", text);
        Assert.Equal(14, caret);
        Assert.Equal((char)0, validator.Validate(ref text, ref caret, 'x'));
        validator.Validate(ref text, ref caret, '8');
        Assert.Equal("(555) 123-4567", text);
    }
}
