/*
 * A database migration that adds or updates the plugin's localized resource strings, many of them
 * Greek. These include the installment keys that the payment and widget components read. The
 * migration runner injects the localization service, and Up does all the work through it.
 */
using System.Collections.Generic;
using FluentMigrator;
using Nop.Data.Migrations;
using Nop.Services.Localization;

namespace Nop.Plugin.Payments.PayCenter.Migrations;

/// <summary>
/// The attribute's timestamp orders this migration among the others, its text describes the step,
/// and MigrationProcessType.Update marks it as an update migration.
/// </summary>
[NopMigration("2026/02/27 11:00:11:2551770", "PayCenter Add Installments steps", MigrationProcessType.Update)]
public class Version4801 : AutoReversingMigration
{
    /// <summary>
    /// Used only inside Up to write the resource strings.
    /// </summary>
    private readonly ILocalizationService _localizationService;

    public Version4801(ILocalizationService localizationService)
    {
        _localizationService = localizationService;
    }
    /// <summary>
    /// Up is synchronous, so it waits on the asynchronous write before the step ends. An exception
    /// from the service surfaces here wrapped in an AggregateException.
    /// </summary>
    public override void Up()
    {
        // Each key is written with its value, and a key that already exists gets the new text.
        // Placeholders must match their callers: installmentsTitle takes {0} as the monthly amount
        // and {1} as the count, as the checkout component formats them, and InterestInfo takes
        // {0}. The InstallmentsSteps hint describes the amount-count format with '|' between
        // steps, which GetMaximumInstallments parses. Because that parsing follows the current
        // culture, a comma in an amount reads as a decimal separator only under a culture that
        // uses one.
        _localizationService.AddOrUpdateLocaleResourceAsync(new Dictionary<string, string>
        {
            ["Plugins.Payments.PayCenter.Fields.AdditionalFee"] = "Πρόσθετη χρέωση",
            ["Plugins.Payments.PayCenter.Fields.AdditionalFee.Hint"] = "Αν θέλετε πρόσθετη χρέωση όταν επιλέγετε αυτός ο τρόπος πληρωμής.",

            ["Plugins.Payments.PayCenter.Fields.PosId"] = "PosID",
            ["Plugins.Payments.PayCenter.Fields.PosId.Hint"] = "Σας το παρέχει η τράπεζα.",
            ["Plugins.Payments.PayCenter.Fields.Username"] = "Username",
            ["Plugins.Payments.PayCenter.Fields.Username.Hint"] = "Σας το παρέχει η τράπεζα..",
            ["Plugins.Payments.PayCenter.Fields.Password"] = "Password",
            ["Plugins.Payments.PayCenter.Fields.Password.Hint"] = "Σας το παρέχει η τράπεζα..",
            ["Plugins.Payments.PayCenter.Fields.RequestType"] = "RequestType",
            ["Plugins.Payments.PayCenter.Fields.RequestType.Hint"] = "Αν είναι PreAuthorize(Προέγκριση)Απλά θα γίνει η δέσμευση του ποσού και θα πρέπει αργότερα να γίνει ολοκλήρωση της προέγκρισης μέσω του διαχειριστικού εργαλείου AdminTool που σας παρέχει η τράπεζα , Αν είναι Buy (Αγορά) Η συναλλαγή θα εκκαθαριστεί άμεσα στο τρέχον πακέτο",

            ["Plugins.Payments.PayCenter.Fields.ExpirePreauth"] = "ExpirePreauth",
            ["Plugins.Payments.PayCenter.Fields.ExpirePreauth.Hint"] = "Αν το RequestType είναι στο PreAuthorize , τότε το expirePreauth ορίζει σε πόσες ημέρες θα πρέπει μέσω του AdminTool να ολοκληρώσετε την έκριση. Μεγιστο 30 ημέρες.Αν είναι Buy δεν παίζει ρόλο.",

            ["Plugins.Payments.PayCenter.Fields.TransactMode"] = "After checkout mark payment as",
            ["Plugins.Payments.PayCenter.Fields.TransactMode.Hint"] = "Specify transaction mode.",

            ["Plugins.Payments.PayCenter.Fields.PaymentType"] = "Default Payment Card",
            ["Plugins.Payments.PayCenter.Fields.PaymentType.Hint"] = "Specify Payment Card.",
            ["Plugins.Payments.PayCenter.Fields.MerchantID"] = "MerchantID",
            ["Plugins.Payments.PayCenter.Fields.MerchantID.Hint"] = "Unique Number That is Given to You From the PayCenter",
            ["Plugins.Payments.PayCenter.Fields.AcquirerID"] = "AcquirerID",
            ["Plugins.Payments.PayCenter.Fields.AcquirerID.Hint"] = "Give AcquirerID (Given From the Bank)",
            ["Plugins.Payments.PayCenter.Fields.ShopName"] = "ShopName",
            ["Plugins.Payments.PayCenter.Fields.ShopName.Hint"] = "Κωδικός της πηγής πληρωμής",
            ["Plugins.Payments.PayCenter.Fields.RedirectionTip"] = "Τώρα θα σας μεταφέρουμε στο PayCenter για να ολοκληρώσετε την συναλλαγή σας.<br/>Συμπληρώστε τα στοιχεία της πιστωτικής σας κάρτας , μετά το επόμενο βήμα.<br/>Η συναλλαγή αυτή θα γίνει μέσω ασφαλούς διασύνδεσης SSL και δεν διατρέχετε κανέναν κίνδυνο , γιατί η συμπλήρωση των στοιχείων της πιστωτικής σας κάρτας δεν γίνετε στον δικό μας server αλλά απ’ ευθείας στον Server της PayCenter.",
            ["Plugins.Payments.PayCenter.Fields.BankURL"] = "Redirect URL",
            ["Plugins.Payments.PayCenter.Fields.ActivationCode"] = "Κωδικός Ενεργοποίησης",
            ["Plugins.Payments.PayCenter.Fields.ActivationCode.Hint"] = "Παρακαλώ εισάγετε τον κωδικό ενεργοποίησης για να λειτουργήσει η υπηρεσία/n Αν δεν διαθέτετε κωδικό καλέστε 2100000000/6900000000",
            ["Plugins.Payments.PayCenter.Fields.PaymentDescription"] = "Πληρωμή με χρεωστική ή πιστωτική κάρτα",
            ["Plugins.Payments.PayCenter.Fields.InstallmentsSteps"] = "Βήμα δόσεων",
            ["Plugins.Payments.PayCenter.Fields.OneTime"] = "Εφάπαξ",
            ["Plugins.Payments.PayCenter.Fields.InterestInfo"] = "Μπορείτε να ορίσετε τις {0} δόσεις απο εδώ : ",
            ["Plugins.Payments.PayCenter.Fields.MaxInstallments"] = "Μέχρι και {0} άτοκες δόσεις",
            ["Plugins.Payments.PayCenter.Fields.installmentsTitle"] = "με {0} / μήνα σε {1} άτοκες δόσεις",
            ["Plugins.Payments.PayCenter.Fields.WithNoInstallments"] = "Χωρίς Δόσεις",
            ["Plugins.Payments.PayCenter.Fields.SelectInstallments"] = "Επιλέξτε δόσεις",
            ["Plugins.Payments.PayCenter.Fields.InstallmentsSteps.Hint"] = "Μπορείτε ανάλογα το ποσό του καλαθιού να ορίζετε το μέγιστο αριθμό δόσεων ως εξης : ΧΧΧ,ΧΧ-ΥΥ|ΧΧΧ,ΧΧ-ΥΥ όπου ΧΧΧ,ΧΧ το ποσό και YY οι μέγιστες δόσεις. Ο χαρακτήρας | ξεωρίζει τα βήματα",
        }).Wait();
    }
}
