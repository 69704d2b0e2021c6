/*
 * Carries a notification with headings and contents as string-to-string dictionaries, a list of
 * ids and a date. None of these collections is created here, so each stays null until assigned.
 */
using ERP.Domain.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace ERP.Serialization.MelsaNex.ObjectModels
{
  public class NotificationObjectModel : IObjectModel
  {
    [DefaultValue(default(int))]
    public string _id { get; set; }
    public int pieceLength { get; set; }
    public Dictionary<string,string> headings { get; set; }
    public Dictionary<string,string> contents { get; set; }
    public List<string> ids { get; set; }
    public DateTime date { get; set; }
  }
}
