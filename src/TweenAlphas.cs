public class TweenAlphas
{
}
