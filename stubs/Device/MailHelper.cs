// Stand-in for the native mail helper: counts the feedback mails the player was asked to write.
public static class MailHelper
{
    public static int FeedbackMailsOpened;

    public static void SendMailFeedback()
    {
        FeedbackMailsOpened++;
    }
}
