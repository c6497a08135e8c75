-- Sample data for the stand-in servers; psql -v source=true|false picks the side.
\if :source
INSERT INTO vw_version VALUES ('12.5.1.11900-57');
CALL create_mailstore('UnityMbxDb1');
CALL create_mailstore('UnityMbxDb2');
INSERT INTO vw_mailboxstoremap VALUES ('ms-src-1', 'UnityMbxDb1'), ('ms-src-2', 'UnityMbxDb2');
INSERT INTO vw_cos VALUES ('cos-vm', 'Voice Mail User COS'), ('cos-exec', 'Executive COS');
INSERT INTO vw_mediaswitch VALUES ('sw-1', 'PhoneSystem');
INSERT INTO vw_partition VALUES ('pt-default', 'Default partition'), ('pt-branch', 'Branch partition');
INSERT INTO vw_subscriber VALUES
 ('su-alice', 'alice', 'Alice Archer', 'Alice', 'Archer', '1001', 'alice@source.example', 'cos-vm', 'sw-1', 'pt-default'),
 ('su-bob', 'bob', 'Bob Baker', 'Bob', 'Baker', '1002', 'bob@source.example', 'cos-vm', 'sw-1', 'pt-default'),
 ('su-carol', 'carol', 'Carol Cooper', 'Carol', 'Cooper', '1003', 'carol@source.example', 'cos-exec', 'sw-1', 'pt-default'),
 ('su-dave', 'dave', 'Dave Dyer', 'Dave', 'Dyer', '2004', 'dave@source.example', 'cos-exec', 'sw-1', 'pt-branch'),
 ('su-erin', 'erin', 'Erin Evans', 'Erin', 'Evans', '1005', 'erin@source.example', 'cos-vm', 'sw-1', 'pt-default');
INSERT INTO vw_mailbox VALUES
 ('mb-src-alice', 'su-alice', 'ms-src-1', 'fo-src-alice'), ('mb-src-bob', 'su-bob', 'ms-src-1', 'fo-src-bob'),
 ('mb-src-erin', 'su-erin', 'ms-src-1', 'fo-src-erin'), ('mb-src-carol', 'su-carol', 'ms-src-2', 'fo-src-carol'),
 ('mb-src-dave', 'su-dave', 'ms-src-2', 'fo-src-dave');
INSERT INTO vw_distributionlist VALUES ('dl-all', 'allvoicemailusers', 'All Voice Mail Users'), ('dl-sales', 'sales', 'Sales Team');
INSERT INTO vw_distributionlistmember VALUES ('dl-all', 'su-alice'), ('dl-all', 'su-bob'), ('dl-all', 'su-carol'),
 ('dl-all', 'su-dave'), ('dl-all', 'su-erin'), ('dl-sales', 'su-bob'), ('dl-sales', 'su-carol');
INSERT INTO unitymbxdb1.vw_message (messageobjectid, mailboxobjectid, folderobjectid, messagetext, deleted) VALUES
 ('msg-alice-1', 'mb-src-alice', 'fo-src-alice', E'From: Bob Baker <bob@source.example>\r\nTo: alice@source.example\r\nSubject: Voice message from Bob\r\nDate: Mon, 07 Dec 2026 09:30:00 +0000\r\nMessage-Id: <msg-alice-1@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 1\r\n', 0),
 ('msg-alice-2', 'mb-src-alice', 'fo-src-alice', E'From: Carol Cooper <carol@source.example>\r\nTo: alice@source.example\r\nSubject: Voice message from Carol\r\nDate: Tue, 08 Dec 2026 10:00:00 +0000\r\nMessage-Id: <msg-alice-2@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 2\r\n', 1),
 ('msg-alice-3', 'mb-src-alice', 'fo-src-alice', E'From: Dave Dyer <dave@source.example>\r\nTo: alice@source.example\r\nSubject: Voice message from Dave\r\nDate: Wed, 09 Dec 2026 11:00:00 +0000\r\nMessage-Id: <msg-alice-3@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 3\r\n', 0),
 ('msg-bob-1', 'mb-src-bob', 'fo-src-bob', E'From: Alice Archer <alice@source.example>\r\nTo: bob@source.example\r\nSubject: Voice message from Alice\r\nDate: Thu, 10 Dec 2026 08:15:00 +0000\r\nMessage-Id: <msg-bob-1@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 4\r\n', 0),
 ('msg-erin-1', 'mb-src-erin', 'fo-src-erin', E'From: Alice Archer <alice@source.example>\r\nTo: erin@source.example\r\nSubject: Voice message for Erin\r\nDate: Thu, 10 Dec 2026 08:20:00 +0000\r\nMessage-Id: <msg-erin-1@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 5\r\n', 0);
INSERT INTO unitymbxdb2.vw_message (messageobjectid, mailboxobjectid, folderobjectid, messagetext, deleted) VALUES
 ('msg-carol-1', 'mb-src-carol', 'fo-src-carol', E'From: Bob Baker <bob@source.example>\r\nTo: carol@source.example\r\nSubject: Voice message for Carol\r\nDate: Fri, 11 Dec 2026 14:00:00 +0000\r\nMessage-Id: <msg-carol-1@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 6\r\n', 0),
 ('msg-carol-2', 'mb-src-carol', 'fo-src-carol', E'From: Dave Dyer <dave@source.example>\r\nTo: carol@source.example\r\nSubject: Second message for Carol\r\nDate: Fri, 11 Dec 2026 15:00:00 +0000\r\nMessage-Id: <msg-carol-2@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 7\r\n', 0);
INSERT INTO unitymbxdb1.tbl_gsuitemap VALUES
 ('msg-alice-1', 'mb-src-alice', 'gs-alice-1', '2026-12-07 09:30:00', '2026-12-07 09:31:00', '2026-12-07 09:32:00', 0, 'fo-src-alice', 0, 1, 0, 1, 'hash-a1'),
 ('msg-erin-1', 'mb-src-erin', 'gs-erin-1', '2026-12-10 08:20:00', '2026-12-10 08:21:00', '2026-12-10 08:22:00', 0, 'fo-src-erin', 0, 0, 0, 1, 'hash-e1');
INSERT INTO unitymbxdb2.tbl_gsuitemap VALUES
 ('msg-carol-1', 'mb-src-carol', 'gs-carol-1', '2026-12-11 14:00:00', '2026-12-11 14:01:00', '2026-12-11 14:02:00', 0, 'fo-src-carol', 0, 1, 1, 1, 'hash-c1');
\else
INSERT INTO vw_version VALUES ('14.0.1.10000-12');
CALL create_mailstore('UnityMbxDb1');
CALL create_mailstore('UnityMbxDb2');
INSERT INTO vw_mailboxstoremap VALUES ('ms-tgt-1', 'UnityMbxDb1'), ('ms-tgt-2', 'UnityMbxDb2');
INSERT INTO vw_cos VALUES ('cos-tgt', 'Voice Mail User COS');
INSERT INTO vw_partition VALUES ('pt-tgt', 'Default partition');
INSERT INTO vw_subscriber VALUES
 ('tu-alice', 'Alice', 'Alice Archer', 'Alice', 'Archer', '5001', 'alice@target.example', 'cos-tgt', NULL, 'pt-tgt'),
 ('tu-bob', 'bob', 'Bob Baker', 'Bob', 'Baker', '5002', 'bob@target.example', 'cos-tgt', NULL, 'pt-tgt'),
 ('tu-carol', 'carol', 'Carol Cooper', 'Carol', 'Cooper', '5003', 'carol@target.example', 'cos-tgt', NULL, 'pt-tgt'),
 ('tu-dave', 'dave', 'Dave Dyer', 'Dave', 'Dyer', '5004', 'dave@target.example', 'cos-tgt', NULL, 'pt-tgt'),
 ('tu-frank', 'frank', 'Frank Fuller', 'Frank', 'Fuller', '5006', 'frank@target.example', 'cos-tgt', NULL, 'pt-tgt');
INSERT INTO vw_mailbox VALUES
 ('mb-tgt-alice', 'tu-alice', 'ms-tgt-1', 'fo-tgt-alice'), ('mb-tgt-carol', 'tu-carol', 'ms-tgt-1', 'fo-tgt-carol'),
 ('mb-tgt-bob', 'tu-bob', 'ms-tgt-2', 'fo-tgt-bob'), ('mb-tgt-dave', 'tu-dave', 'ms-tgt-2', 'fo-tgt-dave'),
 ('mb-tgt-frank', 'tu-frank', 'ms-tgt-2', 'fo-tgt-frank');
INSERT INTO vw_notificationdevice VALUES
 ('nd-alice-phone', 'tu-alice', 1, 'Home Phone', 1), ('nd-alice-mail', 'tu-alice', 4, 'SMTP', 1),
 ('nd-alice-pager', 'tu-alice', 2, 'Pager', 0), ('nd-bob-sms', 'tu-bob', 5, 'SMS', 1),
 ('nd-bob-html', 'tu-bob', 8, 'HTML', 1), ('nd-bob-pager', 'tu-bob', 2, 'Pager', 1),
 ('nd-carol-mwi', 'tu-carol', 3, 'MWI', 1), ('nd-frank-phone', 'tu-frank', 1, 'Work Phone', 1);
INSERT INTO vw_messagehandler VALUES
 ('mh-alice', 'tu-alice', 2, 3, 1, 2), ('mh-bob', 'tu-bob', 1, 1, 1, 1),
 ('mh-carol-1', 'tu-carol', 2, 2, 2, 2), ('mh-carol-2', 'tu-carol', 3, 3, 3, 3), ('mh-dave', 'tu-dave', 1, 2, 0, 1);
INSERT INTO tbl_externalservice VALUES ('es-gsuite', 'Google Workspace', 1, 0, 1), ('es-template', 'Google Workspace template', 1, 1, 1);
INSERT INTO unitymbxdb1.vw_message (messageobjectid, mailboxobjectid, folderobjectid, messagetext, deleted) VALUES
 ('msg-alice-3', 'mb-tgt-alice', 'fo-tgt-alice', E'From: Dave Dyer <dave@source.example>\r\nTo: alice@target.example\r\nSubject: Voice message from Dave\r\nDate: Wed, 09 Dec 2026 11:00:00 +0000\r\nMessage-Id: <msg-alice-3@source.example>\r\nContent-Type: text/plain\r\n\r\nvoice message body 3\r\n', 0);
\endif
