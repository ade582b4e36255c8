public static class tutorialController
{
}
