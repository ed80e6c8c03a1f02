/*
 * Adds or updates Greek text resources for the PayCenter installment settings and checkout
 * installment choice when this migration runs. The constructor stores the injected localization
 * service, and Up writes every key in one batch.
 */
using System.Collections.Generic;
using FluentMigrator;
using Nop.Data.Migrations;
using Nop.Services.Localization;

namespace Nop.Plugin.Payments.PayCenter.Migrations
{
    /// <summary>
    /// The timestamp string identifies this migration and orders it among the others.
    /// </summary>
    [NopMigration("2026/02/26 11:00:11:2551770", "PayCenter Add Installments steps", MigrationProcessType.Update)]
    public class Version4601 : AutoReversingMigration
    {
        private readonly ILocalizationService _localizationService;

        public Version4601(ILocalizationService localizationService)
        {
            _localizationService = localizationService;
        }

        public override void Up()
        {
            // Up is synchronous, so the async call is blocked on with Wait. {0} and {1} are format
            // slots: the title string reads as monthly amount in {0} and installment count in {1}.
            // The steps hint describes the expected setting format, amount-maxInstallments pairs
            // split by |, for example 100,00-3|500,00-6.
            _localizationService.AddOrUpdateLocaleResourceAsync(new Dictionary<string, string>
            {
                ["Plugins.Payments.PayCenter.Fields.InstallmentsSteps"] =
                    "Βήμα δόσεων",
                ["Plugins.Payments.PayCenter.Fields.OneTime"] =
                    "Εφάπαξ",
                ["Plugins.Payments.PayCenter.Fields.InterestInfo"] =
                    "Μπορείτε να ορίσετε τις {0} δόσεις απο εδώ : ",
                ["Plugins.Payments.PayCenter.Fields.MaxInstallments"] =
                    "Μέχρι και {0} άτοκες δόσεις",
                ["Plugins.Payments.PayCenter.Fields.installmentsTitle"] =
                    "με {0} / μήνα σε {1} άτοκες δόσεις",
                ["Plugins.Payments.PayCenter.Fields.WithNoInstallments"] =
                    "Χωρίς Δόσεις",
                ["Plugins.Payments.PayCenter.Fields.SelectInstallments"] =
                    "Επιλέξτε δόσεις",
                ["Plugins.Payments.PayCenter.Fields.InstallmentsSteps.Hint"] =
                    "Μπορείτε ανάλογα το ποσό του καλαθιού να ορίζετε το μέγιστο αριθμό " +
                    "δόσεων ως εξης : ΧΧΧ,ΧΧ-ΥΥ|ΧΧΧ,ΧΧ-ΥΥ όπου ΧΧΧ,ΧΧ το ποσό και YY οι μέγιστες δόσεις. "+
                    "Ο χαρακτήρας | ξεωρίζει τα βήματα"
            }).Wait();
        }
    }
}
