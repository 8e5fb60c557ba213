/*
 * Holds a result list of MailData, starting empty rather than null.
 */
using System.Collections.Generic;

public class Rev_mailList
{
    public List<MailData> result = new List<MailData>();
}
